using UnityEngine;

namespace Game
{
    /// <summary>
    /// Texts of the CN table and the resource paths of the game's art.
    /// </summary>
    public class ResUtil
    {
        private static Vector2 pivot = Vector2.one * 0.5f;

        public static string GetText(int id)
        {
            return AppMain.Inst.ConfigMgr.CNConfig.Get(id).word;
        }

        /// <summary>
        /// Skeleton data of the roles; the ships' skins sit beside them (ShipRoleModel.SetSkin).
        /// </summary>
        public static string GetRoleDataAssetPath(string name)
        {
            return "Model/Role/" + name;
        }

        public static string GetShipDataAssetPath(string name)
        {
            return "Model/Role/" + name;
        }

        /// <summary>
        /// Skeleton data of the round's tap and hold elements.
        /// </summary>
        public static string GetBuyuQteMoveElementAssetPath(string name)
        {
            return "Model/Element/" + name;
        }

        /// <summary>
        /// Skeleton data of the scenery that drifts by during a round.
        /// </summary>
        public static string GetMoveElementAssetPath(string name)
        {
            return "Model/MoveElement/" + name;
        }

        public static string GetPanelBgImage(string name)
        {
            return "Image/Bg/" + name;
        }

        /// <summary>
        /// A centred sprite of w x h pixels from the bottom-left of the texture at path.
        /// </summary>
        public static Sprite CreateSprite(string path, float w, float h)
        {
            return Sprite.Create(AppMain.Inst.ResMgr.Load(path) as Texture2D, new Rect(0, 0, w, h), pivot, 1);
        }
    }
}

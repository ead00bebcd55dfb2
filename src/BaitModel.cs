/*
 * Throws a bait in an arc from the ship's characterSlot bone into the water and plays one splash
 * where it crosses the surface. Start builds a quadratic Bezier path on a BezierCurve component
 * and passes Dispose as its callback. Update watches for the drop below lineY.
 */
using UnityEngine;

namespace Game
{
    public class BaitModel : MonoBehaviour
    {
        public Spine.Unity.SkeletonAnimation render;
        private Spine.Bone bone;
        private bool effected = false;

        /// <summary>
        /// Water surface height. The end point's y of -650 lies below it, so a bait that reaches
        /// its end crosses it.
        /// </summary>
        private float lineY = -450f;

        void Start()
        {
            transform.SetParent(BuyuManager.Inst.scene.transform);
            render = BuyuManager.Inst.ShipAnimation;
            bone = render.skeleton.FindBone("characterSlot");
            int randomX = RandomUtil.Random(200, 1200);
            float speed = RandomUtil.Random(20, 40) / 1000f;

            Vector3 start = new Vector3(bone.worldX + render.transform.position.x, bone.WorldY + render.transform.position.y, -68f);
            // randomX is drawn from 200 to 1200, so the landing x lies roughly between -200 and
            // 800.
            Vector3 end = new Vector3(randomX - 400, -650f, -68f);
            // The control point sits midway in x and 500 to 1200 high, which sets the arc's peak.
            // For example, start x 100 and end x 600 give a control x of 350.
            Vector3 center = new Vector3((end.x + start.x) / 2, RandomUtil.Random(500, 1200), -68f);
            BezierCurve curve = gameObject.AddComponent<BezierCurve>();
            curve.SetParams(start, center, end, speed, Dispose, false);
        }

        void Update()
        {
            // effected limits each bait to a single splash.
            if (transform.position.y < lineY && !effected)
            {
                effected = true;
                playShuihua();
            }
        }

        private void playShuihua()
        {
            ShuihuaModel model = AppMain.Inst.ModelMgr.CreateBaitEffect().GetComponent<ShuihuaModel>();
            model.transform.position = new Vector3(transform.position.x, lineY, -60f);
        }

        void Dispose()
        {
            Destroy(this.gameObject);
        }
    }
}

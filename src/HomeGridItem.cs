/*
 * Draws one item placed in a HomeGrid cell, positioned by its cell index at 118 px per cell.
 * HomeGrid matches children to touched cells through GridPos.
 */
using FairyGUI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 格子道具
    /// </summary>
    public class HomeGridItem : GComponent
    {
        /// <summary>
        /// 物品图片
        /// </summary>
        public GLoader ItemImg;

        public HomeGridPos GridPos;
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            ItemImg = GetChild("itemImg").asLoader;
        }


        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="data"></param>
        public void SetData(HomeGridPos data)
        {
            GridPos = data;
            ItemImg.url = "Image/HomeItem/" + data.ItemData.Temp.icon;
            // Cell 3 maps to (118, 118) and cell 2 to (0, 118).
            x = data.pos % 2 * 118;
            y = data.pos < 2 ? 0 : 118;
        }
    }
}

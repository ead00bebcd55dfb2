/*
 * Fills the popup that HomeBoxItem shows on a short tap. It loads the item's icon, description and
 * time text, and picks the shape page on child n24's controller from the item's size type.
 */
using FairyGUI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 道具信息提示
    /// </summary>
    public class HomeItemTip : GComponent
    {
        /// <summary>
        /// 描述文本
        /// </summary>
        private GTextField descText;

        /// <summary>
        /// 时间文本
        /// </summary>
        private GTextField timeText;

        /// <summary>
        /// 图片
        /// </summary>
        private GLoader imgLoader;

        /// <summary>
        /// 控制器
        /// </summary>
        private Controller shapeCon;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            descText = this.GetChild("descText").asTextField;
            timeText = this.GetChild("timeText").asTextField;
            shapeCon = GetChild("n24").asCom.GetController("c1");
            imgLoader = this.GetChild("imgLoader").asLoader;
        }


        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetData(HomeItemData itemdata)
        {
            imgLoader.url = "Image/HomeItem/" + itemdata.Temp.icon;
            descText.text = itemdata.Temp.desc;
            // The time is shown exactly as the item stores it, with no date formatting.
            timeText.text = itemdata.time;
            // Size types start at 1, so type 1 selects page 0.
            shapeCon.selectedIndex = itemdata.Temp.sizeType - 1;
        }
    }
}

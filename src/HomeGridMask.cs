/*
 * Shows a placement hint over one HomeGrid cell. Controller c1's page follows the item's size
 * type, and the cell index sets the position at 118 px per cell.
 */
using FairyGUI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 格子遮罩
    /// </summary>
    public class HomeGridMask : GComponent
    {
        /// <summary>
        /// 控制类型
        /// </summary>
        private Controller c1;


        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            c1 = this.GetController("c1");
            // The mask takes no touches, so drops and touches reach the grid under it.
            this.touchable = false;
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pos"></param>
        public void SetData(int type, int pos)
        {
            // Size types start at 1, and type 1 shows page 0.
            c1.selectedIndex = type - 1;
            x = pos % 2 * 118;
            y = pos < 2 ? 0 : 118;
        }
    }
}

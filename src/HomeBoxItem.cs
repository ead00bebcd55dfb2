/*
 * Acts as a draggable home inventory slot. A short touch, released within 0.3 s, pops up a
 * HomeItemTip for the slot's item. Starting a drag asks HomePanel to mask slots for this item id,
 * then hands a HomeMoveData tagged as coming from the box to DragDropManager, which HomeGrid's
 * drop handler later reads.
 */
using FairyGUI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 家园物品格子
    /// </summary>
    public class HomeBoxItem : GButton
    {
        /// <summary>
        /// 图片
        /// </summary>
        private GLoader imgLoader;

        /// <summary>
        /// 当前显示的道具数据
        /// </summary>
        public HomeItemData Item;

        /// <summary>
        /// 触摸开始的时间
        /// </summary>
        private float touchTime;
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            imgLoader = GetChild("n0").asLoader;
            this.draggable = true;
            this.onDragStart.Add(dragStart);
            this.onTouchBegin.Add(touchBegin);
            this.onTouchEnd.Add(touchEnd);
        }

        /// <summary>
        /// 触摸开始
        /// </summary>
        private void touchBegin()
        {
            touchTime = Time.time;
        }

        /// <summary>
        /// 触摸结束
        /// </summary>
        private void touchEnd()
        {
            // Touches held for 0.3 s or longer, such as most drags, show no tip.
            if (Time.time - touchTime >= 0.3f)
            {
                return;
            }
            var tip = UIPackage.CreateObject("Home", "HomeBoxTip").asCom as HomeItemTip;
            tip.SetData(Item);
            GRoot.inst.ShowPopup(tip);
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="item"></param>
        public void SetData(HomeItemData item)
        {
            Item = item;
            imgLoader.url = "Image/HomeItem/" + item.Temp.icon;
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        private void dragStart(EventContext con)
        {
            AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").ShowMask(Item.id);

            if (con != null)
            {
                // Stops the slot itself from moving, so that only DragDropManager's icon follows
                // the pointer.
                con.PreventDefault();
            }
            // The box source tag tells HomeGrid.dragEnd to refresh the box rather than a source
            // grid.
            var data = new HomeMoveData(HomeConst.HomeSourceBox, Item);
            DragDropManager.inst.StartDrag(this, imgLoader.url, data);
        }
    }
}

/*
 * Shows one home grid of four 118 px cells, numbered 0 1 on the top row and 2 3 on the bottom.
 * RefreshGrid reloads this grid's data from the player's home data, rebuilds one child per placed
 * item, and hides the divider lines that multi-cell items cover. Touching an occupied cell removes
 * that item from the data and starts a drag carrying the source grid. A drop maps the point to a
 * cell, snaps it to the item's size type, and tries to add the item. CheckTakeIn and ClearMasks
 * show and remove placement hints while an item is being dragged.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 物品格子
    /// </summary>
    public class HomeGrid : GComponent
    {
        /// <summary>
        /// 物品列表
        /// </summary>
        private List<HomeGridItem> itemList;

        /// <summary>
        /// 遮罩列表
        /// </summary>
        private List<HomeGridMask> maskList;

        /// <summary>
        /// 线条列表
        /// </summary>
        private GImage[] lines;

        /// <summary>
        /// 当前序号
        /// </summary>
        private int homeid;

        /// <summary>
        /// 当前格子Id
        /// </summary>
        private int gridid;

        /// <summary>
        /// 格子数据
        /// </summary>
        private HomeGridData gridData;
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Dividers line0 to line3, which changeLines shows or hides by index.
            lines = new GImage[4];

            for (var i = 0; i < 4;i ++)
            {
                lines[i] = GetChild("line" + i).asImage;
            }

            this.onDrop.Add(dragEnd);
            this.onTouchBegin.Add(pickUpItem);
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="homeid"></param>
        /// <param name="index"></param>
        public void RefreshGrid(int homeid, int index)
        {
            this.homeid = homeid;
            gridid = index;
            // The cached gridData is what later drops and touches read and change, so it must be
            // refreshed here before the children are rebuilt.
            gridData = GlobalData.Player.HomeData.GetGridData(homeid, index);

            #region 刷新格子内图标

            if (itemList == null)
            {
                itemList = new List<HomeGridItem>();
            }

            // Old item children are destroyed before new ones are built, so each item appears
            // once.
            if (itemList.Count != 0)
            {
                foreach (var gridItem in itemList)
                {
                    gridItem.Dispose();
                    RemoveChild(gridItem);
                }
            }
            itemList.Clear();

            foreach (var data in gridData.ItemList)
            {
                var homeGridItem = UIPackage.CreateObject("Home", "HomeGridItem").asCom as HomeGridItem;
                itemList.Add(homeGridItem);
                AddChild(homeGridItem);
                homeGridItem.SetData(data);
            }

            changeLines();
            #endregion
        }



        /// <summary>
        /// 检查放入
        /// </summary>
        /// <param name="id"></param>
        public void CheckTakeIn(int id)
        {
            #region 根据传入物品的数据显示放入后格子的变化（主要是尺寸）
            var itemTemp = AppMain.Inst.ConfigMgr.SpecialItemConfig.Get(id);
            var type = itemTemp.sizeType;

            // If there are no candidate cells, the method returns early and any masks already
            // shown stay on screen.
            var indexs = gridData.CheckItem(itemTemp);

            //根据结果显示物品遮罩
            if (indexs == null || indexs.Count == 0)
            {
                //不显示遮罩
                return;
            }

            if (maskList == null)
            {
                maskList = new List<HomeGridMask>();
            }

            //清理已有的MaskCom
            if (maskList.Count != 0)
            {
                ClearMasks();
            }

            //创建Mask
            foreach (var data in indexs)
            {
                var gridMask = UIPackage.CreateObject("Home", "HomeGridMask").asCom as HomeGridMask;
                gridMask.SetData(itemTemp.sizeType, data);
                AddChild(gridMask);
                maskList.Add(gridMask);
            }

            #endregion
        }
        /// <summary>
        /// 隐藏物品遮罩
        /// </summary>
        public void ClearMasks()
        {
            // Calling this with no masks does nothing, so the drop handler can call it
            // unconditionally.
            if (maskList == null || maskList.Count == 0)
            {
                return;
            }
            if (maskList.Count != 0)
            {
                foreach (var gridMask in maskList)
                {
                    gridMask.Dispose();
                    RemoveChild(gridMask);
                }
            }
            maskList.Clear();
        }
        /// <summary>
        /// 拖拽结束
        /// </summary>
        /// <param name="con"></param>
        private void dragEnd(EventContext con)
        {
            //清理遮罩
            ClearMasks();

            //添加
            //判断要放入的pos
            var data = (HomeMoveData)con.data;
            // Cells are 118 px, numbered 0 1 on the top row and 2 3 on the bottom. A point at
            // (130, 20) in the grid is cell 1. Like pickUpItem, this uses GlobalToLocal.
            var local = GlobalToLocal(new Vector2(con.inputEvent.x, con.inputEvent.y));
            var posX = (int)local.x;
            var posY = (int)local.y;
            int pos = 0;
            if (posX < 118)
            {
                if (posY < 118)
                {
                    pos = 0;
                }
                else
                {
                    pos = 2;
                }
            }
            else
            {
                if (posY < 118)
                {
                    pos = 1;
                }
                else
                {
                    pos = 3;
                }
            }
            var type = data.Item.Temp.sizeType;
            // Drops are snapped to where the shape can start. H2 snaps the top row to cell 0 and
            // the bottom row to cell 2. W2 moves the bottom row up, so cell 3 becomes 1.
            switch (type)
            {
                case (int)ENUM.ItemSizeType.H2:
                    if (pos < 2)
                    {
                        pos = 0;
                    }
                    else
                    {
                        pos = 2;
                    }
                    break;
                case (int)ENUM.ItemSizeType.W2:
                    if (pos == 2)
                    {
                        pos = 0;
                    }
                    if (pos == 3)
                    {
                        pos = 1;
                    }
                    break;
            }

            // Any size type whose value is at least Longth's always goes in at cell 0.
            if (type >= (int)ENUM.ItemSizeType.Longth)
            {
                pos = 0;
            }

            var res = checkDrag(data.Item,pos);

            //隐藏背包道具的遮罩
            AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").HideMasks();

            if (!res)
            {
                return ;
            }

            if (data.sourType == HomeConst.HomeSourceBox)
            {
                // The source grid itself is refreshed through HomePanel, using the grid data and
                // ids carried in the move data.
                AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").RefreshBoxItem();
            }
            else
            {
                AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").RefreshGridByMoveData(data);
            }
        }
        /// <summary>
        /// 检查拖拽
        /// </summary>
        /// <param name="itemdata"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        private bool checkDrag(HomeItemData itemdata, int pos)
        {
            // Items are compared by reference: if this exact item object is already in this grid,
            // the drop is refused.
            foreach (var gridItem in gridData.ItemList)
            {
                if (gridItem.ItemData == itemdata)
                {
                    return false;
                }
            }
            //检查是否放入,如果可以放入，添加，移除背包的物品,刷新背包
            var check = gridData.CheckIn(itemdata, pos);

            //根据返回结果进行判定
            if (check)
            {
                //已经可以放入，进行添加
                gridData.AddItem(itemdata, pos);
                //刷新格子
                RefreshGrid(homeid, gridid);

                //刷新背包
                AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").RefreshBoxItem();
                return true;
            }
            else
            {
                // An occupied target shows a tip dialog, and nothing is added.
                ShowTipDialog.CreateTipDialog("已经被占用");
                return false;
            }
        }
        /// <summary>
        /// 刷新格子线条显示
        /// </summary>
        private void changeLines()
        {
            //根据当前物品的尺寸进行判断显示的情况
            var res = new int[4];
            var type = 0;
            foreach (var item in gridData.ItemList)
            {
                type = item.ItemData.Temp.sizeType;
                switch (type)
                {
                    // A single-cell item covers no divider.
                    case (int)ENUM.ItemSizeType.H1:
                        //1X1
                        break;
                    case (int)ENUM.ItemSizeType.H2:
                        //1X2
                        if(item.pos ==0)
                        {
                            res[1] = 1;
                        }
                        if(item.pos == 2)
                        {
                            res[2] = 1;
                        }
                        break;
                    case (int)ENUM.ItemSizeType.W2:
                        //2X1
                        if(item.pos ==0)
                        {
                            res[3] = 1;
                        }
                        if(item.pos ==1)
                        {
                            res[1] = 1;
                        }
                        break;
                    case (int)ENUM.ItemSizeType.Longth:
                        //2X2
                        res[0] = 1;
                        res[1] = 1;
                        break;
                    case (int)ENUM.ItemSizeType.S1:
                        //左2X1
                        res[0] = 1;
                        res[3] = 1;
                        break;
                    case (int)ENUM.ItemSizeType.S2:
                        //右2X1
                        res[2] = 1;
                        res[3] = 1;
                        break;
                    case (int)ENUM.ItemSizeType.Owner:
                        //上1X2
                        res[1] = 1;
                        res[2] = 1;
                        break;
                    case (int)ENUM.ItemSizeType.Big:
                        //4个
                        res[0] = 1;
                        res[1] = 1;
                        res[2] = 1;
                        res[3] = 1;
                        break;
                }
            }

            //隐藏显示
            for (var i = 0; i < 4;i ++)
            {
                lines[i].visible = (res[i] == 0);
            }
        }
        #region 拿取物品
        /// <summary>
        /// 拿起物品
        /// </summary>
        /// <param name="con"></param>
        private void pickUpItem(EventContext con)
        {
            //获取点击的位置
            var pos = GlobalToLocal(new Vector2(con.inputEvent.x, con.inputEvent.y));

            var index = 0;
            //四个格子
            if (pos.x < 118)
            {
                if (pos.y < 118)
                {
                    //左上
                    index = 0;
                }
                else
                {
                    //左下
                    index = 2;
                }
            }
            else
            {
                if (pos.y < 118)
                {
                    //右上
                    index = 1;
                }
                else
                {
                    //右下
                    index = 3;
                }
            }

            //判断点击位置有没有物品
            var touchedPos = gridData.GetItemByPos(index);

            if (touchedPos == null)
            {
                return;
            }

            HomeGridItem selectItem = null;
            // Because of continue, the loop keeps scanning, so the last child holding the touched
            // item is used.
            foreach (var gridItem in itemList)
            {
                if (gridItem.GridPos.ItemData == touchedPos.ItemData)
                {
                    selectItem = gridItem;
                    continue;
                }
            }

            if (selectItem == null)
            {
                return;
            }

            // The item leaves this grid's data as soon as the drag starts, but its child stays on
            // screen until the next RefreshGrid.
            gridData.RemoveItem(touchedPos.ItemData, touchedPos.pos);
            AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").ShowMask(touchedPos.ItemData.id);

            // The move data carries the source grid data, position and ids, so the drop target can
            // refresh this grid through HomePanel.
            var data = new HomeMoveData(HomeConst.HomeSourceGrid, touchedPos.ItemData, gridData, touchedPos,homeid,gridid);
            DragDropManager.inst.StartDrag(selectItem, selectItem.ItemImg.url,data);
        }

        #endregion
    }
}

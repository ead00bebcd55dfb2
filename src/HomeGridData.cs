/*
 * Tracks one four-cell furniture grid. ItemList holds the placed items, and itemGird marks each
 * occupied cell with 1. calcItemGrids rebuilds itemGird from ItemList after every add or remove,
 * so the list decides occupancy. AddItem moves an item from the player's unplaced list onto the
 * grid only when canAdd finds its cells free, and RemoveItem sends it back. CheckItem and CheckIn
 * answer where an item could start, and GetItemByPos finds the item covering a cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class HomeGridData
    {
        /*
        c0, c1, c2, c3
        数据结构如下：
        c0     c2
        0  1  2  3
        c1     c3
        */

        //存储已装备家具
        public List<HomeGridPos> ItemList;

        //存储已占用格子
        private int[] itemGird = new int[HomeConst.HomeGridLength] { 0, 0, 0, 0 };

        public HomeGridData()
        {
            ItemList = new List<HomeGridPos>();
        }

        public void AddItem(HomeItemData item, int gridpos)
        {
            // A placement that does not fit is dropped without a message, and the item stays in
            // the player's list.
            if (!canAdd(item, gridpos))
            {
                return;
            }
            ItemList.Add(new HomeGridPos(item, gridpos));
            calcItemGrids();
            // The item leaves the player's unplaced list only after it is on the grid.
            GlobalData.Player.HomeData.ItemList.Remove(item);
        }

        public void RemoveItem(HomeItemData item, int gridpos)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                if (ItemList[i].ItemData.id == item.id && ItemList[i].pos == gridpos)
                {
                    ItemList.RemoveAt(i);
                }
            }
            // Occupancy is recomputed from the remaining list rather than cleared cell by cell.
            calcItemGrids();
            GlobalData.Player.HomeData.ItemList.Add(item);
        }

        /// <summary>
        /// Each size type covers fixed offsets from its start: H1 {0}, H2 {0,1}, W2 {0,2}, Longth
        /// {0,1,3}, S1 {0,1,2}, S2 {0,2,3}, Owner {1,2,3} and Big all four. canAdd, calcItemGrids
        /// and HomeGridPos must use the same offsets. pos must leave room for the footprint; for
        /// example, H2 at 3 reads cell 4, which is outside the array and throws. An unknown type
        /// returns false.
        /// </summary>
        private bool canAdd(HomeItemData item, int pos)
        {
            int type = item.Temp.sizeType;
            switch (type)
            {
                case (int)ENUM.ItemSizeType.H1:
                    if (itemGird[pos] == 0) return true;
                    break;
                case (int)ENUM.ItemSizeType.H2:
                    if (itemGird[pos] == 0 && itemGird[pos + 1] == 0) return true;
                    break;
                case (int)ENUM.ItemSizeType.W2:
                    if (itemGird[pos] == 0 && itemGird[pos + 2] == 0) return true;
                    break;
                case (int)ENUM.ItemSizeType.Longth:
                    if (itemGird[pos] == 0 && itemGird[pos + 1] == 0 && itemGird[pos + 3] == 0) return true;
                    break;
                case (int)ENUM.ItemSizeType.S1:
                    if (itemGird[pos] == 0 && itemGird[pos + 1] == 0 && itemGird[pos + 2] == 0) return true;
                    break;
                case (int)ENUM.ItemSizeType.S2:
                    if (itemGird[pos] == 0 && itemGird[pos + 2] == 0 && itemGird[pos + 3] == 0) return true;
                    break;
                case (int)ENUM.ItemSizeType.Owner:
                    if (itemGird[pos + 1] == 0 && itemGird[pos + 2] == 0 && itemGird[pos + 3] == 0) return true;
                    break;
                case (int)ENUM.ItemSizeType.Big:
                    if (itemGird[pos] == 0 && itemGird[pos + 1] == 0 && itemGird[pos + 2] == 0 && itemGird[pos + 3] == 0) return true;
                    break;
            }
            return false;
        }

        public List<int> CheckItem(SpecialItemTemp item)
        {
            List<int> can = new List<int>();
            int type = item.sizeType;
            switch (type)
            {
                // H1 may start on any free cell. For example, with cells 0 and 2 taken, the list
                // is 1 and 3.
                case (int)ENUM.ItemSizeType.H1:
                    for (int i = 0; i < itemGird.Length; i++)
                    {
                        if (itemGird[i] == 0)
                        {
                            can.Add(i);
                        }
                    }
                    break;
                // Two-cell types are offered only aligned starts: H2 at 0 or 2, and W2 at 0 or 1.
                // canAdd alone would also accept H2 at 1, covering cells 1 and 2.
                case (int)ENUM.ItemSizeType.H2:
                    if (itemGird[0] == 0 && itemGird[1] == 0)
                    {
                        can.Add(0);
                    }
                    if (itemGird[2] == 0 && itemGird[3] == 0)
                    {
                        can.Add(2);
                    }
                    break;
                case (int)ENUM.ItemSizeType.W2:
                    if (itemGird[0] == 0 && itemGird[2] == 0)
                    {
                        can.Add(0);
                    }
                    if (itemGird[1] == 0 && itemGird[3] == 0)
                    {
                        can.Add(1);
                    }
                    break;
                // The three-cell shapes and Big are only ever offered start 0.
                case (int)ENUM.ItemSizeType.Longth:
                    if (itemGird[0] == 0 && itemGird[1] == 0 && itemGird[3] == 0)
                    {
                        can.Add(0);
                    }
                    break;
                case (int)ENUM.ItemSizeType.S1:
                    if (itemGird[0] == 0 && itemGird[1] == 0 && itemGird[2] == 0)
                    {
                        can.Add(0);
                    }
                    break;
                case (int)ENUM.ItemSizeType.S2:
                    if (itemGird[0] == 0 && itemGird[2] == 0 && itemGird[3] == 0)
                    {
                        can.Add(0);
                    }
                    break;
                case (int)ENUM.ItemSizeType.Owner:
                    if (itemGird[1] == 0 && itemGird[2] == 0 && itemGird[3] == 0)
                    {
                        can.Add(0);
                    }
                    break;
                case (int)ENUM.ItemSizeType.Big:
                    bool used = false;
                    for (int i = 0; i < itemGird.Length; i++)
                    {
                        if (itemGird[i] != 0)
                        {
                            used = true;
                        }
                    }
                    if (!used)
                    {
                        can.Add(0);
                    }
                    break;
            }
            return can;
        }

        private void calcItemGrids()
        {
            // Starts from a fresh zeroed array, then every placed item marks its cells.
            itemGird = new int[HomeConst.HomeGridLength];
            int type = 0;
            foreach (HomeGridPos gridPos in ItemList)
            {
                type = gridPos.ItemData.Temp.sizeType;
                switch (type)
                {
                    case (int)ENUM.ItemSizeType.H1:
                        changeGrid(gridPos.pos);
                        break;
                    case (int)ENUM.ItemSizeType.H2:
                        changeGrid(gridPos.pos);
                        changeGrid(gridPos.pos + 1);
                        break;
                    case (int)ENUM.ItemSizeType.W2:
                        changeGrid(gridPos.pos);
                        changeGrid(gridPos.pos + 2);
                        break;
                    case (int)ENUM.ItemSizeType.Longth:
                        changeGrid(gridPos.pos);
                        changeGrid(gridPos.pos + 1);
                        changeGrid(gridPos.pos + 3);
                        break;
                    case (int)ENUM.ItemSizeType.S1:
                        changeGrid(gridPos.pos);
                        changeGrid(gridPos.pos + 1);
                        changeGrid(gridPos.pos + 2);
                        break;
                    case (int)ENUM.ItemSizeType.S2:
                        changeGrid(gridPos.pos);
                        changeGrid(gridPos.pos + 2);
                        changeGrid(gridPos.pos + 3);
                        break;
                    case (int)ENUM.ItemSizeType.Owner:
                        changeGrid(gridPos.pos + 1);
                        changeGrid(gridPos.pos + 2);
                        changeGrid(gridPos.pos + 3);
                        break;
                    case (int)ENUM.ItemSizeType.Big:
                        changeGrid(gridPos.pos);
                        changeGrid(gridPos.pos + 1);
                        changeGrid(gridPos.pos + 2);
                        changeGrid(gridPos.pos + 3);
                        break;
                }
            }
        }
        private void changeGrid(int index)
        {
            // An index past the last cell is logged, and the write below then throws. A cell that
            // is already marked is logged and stays 1.
            if (index >= itemGird.Length)
            {
                Debug.Log("HomeGridData changeGrid length error");
            }
            if (itemGird[index] == 0)
            {
                itemGird[index] = 1;
            }
            else
            {
                Debug.Log("HomeGridData changeGrid error repeat");
            }
        }
        public bool CheckIn(HomeItemData item, int pos)
        {
            List<int> starts = CheckItem(item.Temp);
            // Types numbered below Longth must have pos in the start list. For the other types any
            // start is enough and pos is not compared, since CheckItem only offers them 0.
            if (item.Temp.sizeType < (int)ENUM.ItemSizeType.Longth)
            {
                if (starts.Contains(pos))
                {
                    return true;
                }
            }
            else
            {
                if (starts.Count != 0)
                {
                    return true;
                }
            }

            return false;
        }
        public HomeGridPos GetItemByPos(int pos)
        {
            // A free cell returns null at once. Otherwise the first placed item whose usegrid mask
            // covers pos is returned.
            if (itemGird[pos] == 0)
            {
                return null;
            }
            for (int i = 0; i < ItemList.Count; i++)
            {
                if (ItemList[i].usegrid[pos] == 1)
                {
                    return ItemList[i];
                }
            }
            return null;
        }
    }
}

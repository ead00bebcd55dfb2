/*
 * Records one placed item and its start cell, and precomputes usegrid, a four-cell mask of the
 * cells its size type covers. The offsets match those in HomeGridData's canAdd and calcItemGrids.
 * GetItemByPos reads this mask to find which item sits on a cell.
 */
namespace Game
{
    [System.Serializable]
    public class HomeGridPos
    {
        public HomeItemData ItemData;
        public int pos;
        public int[] usegrid;
        /*
        c0, c1, c2, c3
        数据结构如下：
        c0     c2
        0  1  2  3
        c1     c3
        */
        public HomeGridPos(HomeItemData item, int p)
        {
            this.ItemData = item;
            this.pos = p;
            changeGrid();
        }

        private void changeGrid()
        {
            usegrid = new int[HomeConst.HomeGridLength];
            // Offsets are counted from pos. For example, Longth at 0 marks cells 0, 1 and 3, and
            // Owner marks pos+1 to pos+3 but not pos itself. Any offset past cell 3 throws.
            switch (ItemData.Temp.sizeType)
            {
                case (int)ENUM.ItemSizeType.H1:
                    usegrid[pos] = 1;
                    break;
                case (int)ENUM.ItemSizeType.H2:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    break;
                case (int)ENUM.ItemSizeType.W2:
                    usegrid[pos] = 1;
                    usegrid[pos + 2] = 1;
                    break;
                case (int)ENUM.ItemSizeType.Longth:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 3] = 1;
                    break;
                case (int)ENUM.ItemSizeType.S1:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 2] = 1;
                    break;
                case (int)ENUM.ItemSizeType.S2:
                    usegrid[pos] = 1;
                    usegrid[pos + 2] = 1;
                    usegrid[pos + 3] = 1;
                    break;
                case (int)ENUM.ItemSizeType.Owner:
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 2] = 1;
                    usegrid[pos + 3] = 1;
                    break;
                case (int)ENUM.ItemSizeType.Big:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 2] = 1;
                    usegrid[pos + 3] = 1;
                    break;
            }
        }
    }
}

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

        /// <summary>
        /// Marks this item's footprint. It must use the same offsets as HomeGridData.calcItemGrids.
        /// </summary>
        private void changeGrid()
        {
            usegrid = new int[4];
            switch (ItemData.Temp.sizeType)
            {
                case 1:
                    usegrid[pos] = 1;
                    break;
                case 2:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    break;
                case 3:
                    usegrid[pos] = 1;
                    usegrid[pos + 2] = 1;
                    break;
                case 4:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 3] = 1;
                    break;
                case 5:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 2] = 1;
                    break;
                case 6:
                    usegrid[pos] = 1;
                    usegrid[pos + 2] = 1;
                    usegrid[pos + 3] = 1;
                    break;
                case 7:
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 2] = 1;
                    usegrid[pos + 3] = 1;
                    break;
                case 8:
                    usegrid[pos] = 1;
                    usegrid[pos + 1] = 1;
                    usegrid[pos + 2] = 1;
                    usegrid[pos + 3] = 1;
                    break;
            }
        }
    }
}

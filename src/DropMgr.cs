namespace Game
{
    public class DropMgr
    {
        public DropMgr()
        {

        }

        /// <summary>
        /// isFirstCatch picks the first-catch drop table instead of the normal weighted roll.
        /// </summary>
        public static void checkFishDrop(bool isFirstCatch, int fishid)
        {
            if (isFirstCatch)
            {
                firstDownDrop(fishid);
            }
            else
            {
                normalDorp(fishid);
            }
        }

        //普通掉落
        private static void normalDorp(int fishid)
        {
            FishTemp fishtemp = AppMain.Inst.ConfigMgr.FishConfig.Get(fishid);
            if (fishtemp.dropID == 0)
            {
                return;
            }

            DropTemp droptemp = AppMain.Inst.ConfigMgr.DropConfig.Get(fishtemp.dropID);
            // The first roll out of 1000 decides whether anything drops at all; below noDrop means
            // nothing.
            int rand = RandomUtil.Random(0, 1000);
            if (rand < droptemp.noDrop)
            {
                return;
            }

            //dropitem和dropweight 长度不一致
            if (droptemp.dropItem.Length != droptemp.dropWeight.Length)
            {
                //掉落表的item和概率长度不一致
                UnityEngine.Debug.LogError("掉落表的item和概率长度不一致 " + droptemp.id);
            }

            // The second roll picks an item. The weights are compared as cumulative thresholds, so
            // the first entry with rand below its weight wins. With weights 300,700,1000 and rand
            // 450, the second item is picked.
            rand = RandomUtil.Random(0, 1000);
            int itemid = 0;
            for (int i = 0; i < droptemp.dropItem.Length; i++)
            {
                if (rand < droptemp.dropWeight[i])
                {
                    itemid = droptemp.dropItem[i];
                    break;
                }
            }

            // Zero means no threshold was met, so nothing is granted.
            if (itemid == 0)
            {
                return;
            }

            // Items already in the player's box or waiting in CanGetItemIdList are skipped.
            if (checkHasItem(itemid))
            {
                return;
            }

            GlobalData.Player.HomeData.CanGetItemIdList.Add(itemid);
        }

        //首杀掉落
        private static void firstDownDrop(int fishid)
        {
            FishTemp fishtemp = AppMain.Inst.ConfigMgr.FishConfig.Get(fishid);
            int tempid = fishtemp.firstBlood;
            if (tempid == 0)
            {
                return;
            }

            if (checkHasItem(tempid))
            {
                return;
            }

            GlobalData.Player.HomeData.CanGetItemIdList.Add(tempid);
        }

        /// <summary>
        /// The items waiting to be got and the unplaced item list are searched; items already
        /// placed on a grid are not seen here.
        /// </summary>
        private static bool checkHasItem(int itemid)
        {
            if (GlobalData.Player.HomeData.CanGetItemIdList.Contains(itemid))
            {
                return true;
            }
            foreach (HomeItemData data in GlobalData.Player.HomeData.ItemList)
            {
                if (data.id == itemid)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

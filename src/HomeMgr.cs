/*
 * Holds the player's home state: homes keyed by id, each an array of ten HomeGridData, the
 * unplaced items, one HandBookData per song, and the ids of items waiting to be collected. The
 * constructor creates home 1. CheckFish updates a song's record and hands the fish to DropMgr,
 * which adds to CanGetItemIdList after checking that list and ItemList.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class HomeMgr
    {
        public Dictionary<int, HomeGridData[]> HomeDic;
        public List<HomeItemData> ItemList;
        public List<HandBookData> HandBookList;
        public List<int> CanGetItemIdList;

        public HomeMgr()
        {
            HomeDic = new Dictionary<int, HomeGridData[]>();
            ItemList = new List<HomeItemData>();
            HandBookList = new List<HandBookData>();
            CanGetItemIdList = new List<int>();
            initdata();
        }

        private void initdata()
        {
            AddNewHome(1);
        }

        public void AddNewHome(int index)
        {
            // Adding an existing home id does nothing, so that home's grids are kept.
            if (HomeDic.ContainsKey(index))
            {
                return;
            }

            HomeGridData[] data = new HomeGridData[HomeConst.HomeGridCount];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = new HomeGridData();
            }
            HomeDic.Add(index, data);
        }


        public HomeGridData GetGridData(int homeid, int index)
        {
            if (!HomeDic.ContainsKey(homeid))
            {
                Debug.LogError("homeid error " + homeid);
                return null;
            }
            // index is not checked here; it must be 0 to 9 to address one of a home's ten grids.
            return HomeDic[homeid][index];
        }

        public HomeGridData[] GetHomeDatas(int index)
        {
            if (!HomeDic.ContainsKey(index))
            {
                Debug.LogError("HomeMgr GetHomeDatas error");
                return null;
            }
            return HomeDic[index];
        }

        /// <summary>
        /// Updates this song's record; a song with no record before gives the first-catch drop,
        /// else the normal drop.
        /// </summary>
        public void CheckFish(int fishid, int bgmid, int checkType, int score, int qtelevel, bool full)
        {
            bool hashandbook = false;
            HandBookData handbookInfo = null;
            foreach (HandBookData data in HandBookList)
            {
                if (data.bgmId == bgmid)
                {
                    data.Check(checkType, score, qtelevel, full);
                    handbookInfo = data;
                    hashandbook = true;
                    break;
                }
            }
            // For example, the first result for bgm 5 creates its record and takes the first-catch
            // drop. Later results for bgm 5 update that record and take the normal drop.
            if (!hashandbook)
            {
                handbookInfo = new HandBookData(bgmid);
                handbookInfo.Check(checkType, score, qtelevel, full);
                HandBookList.Add(handbookInfo);
            }

            //掉落
            if (!hashandbook)
            {
                DropMgr.checkFishDrop(true, fishid);
            }
            else
            {
                DropMgr.checkFishDrop(false, fishid);

            }
        }

        public HandBookData GetFishHandBookByIndex(int index)
        {
            // Only the upper bound is checked. A negative index reaches the list indexer, which
            // throws.
            if (HandBookList == null || index >= HandBookList.Count)
            {
                return null;
            }
            return HandBookList[index];
        }

        public HandBookData GetFishHandBookById(int id)
        {
            if (HandBookList == null)
            {
                return null;
            }
            foreach (HandBookData data in HandBookList)
            {
                if (data.bgmId == id)
                {
                    return data;
                }
            }
            return null;
        }
    }
}

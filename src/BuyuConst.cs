/*
 * Static helpers for the fishing game.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class BuyuConst
    {
        public const int Pos_sky = 1;
        public const int Pos_sea = 2;

        public BuyuConst()
        {
        }

        /// <summary>
        /// Types 1 and 3 map to sky and types 2 and 4 map to sea. Any other type returns 0.
        /// </summary>
        public static int GetPos(int type)
        {
            var pos = 0;
            switch (type)
            {
                case 1:
                    pos = Pos_sky;
                    break;
                case 2:
                    pos = Pos_sea;
                    break;
                case 3:
                    pos = Pos_sky;
                    break;
                case 4:
                    pos = Pos_sea;
                    break;
            }
            return pos;
        }
        /// <summary>
        /// Loads the beat map for a song and turns each row into a spawn time. The spawn time is
        /// the hit time moved earlier by the element's preBeats, measured in half-beats of timediff
        /// seconds and divided by gameSpeed. Rows are read as keys 1 through Count. The returned
        /// list is sorted by spawn time, and initList gains each distinct element id for
        /// preloading.
        /// </summary>
        public static List<BuyuBeatData> LoadBeatData(int musicId, float timediff, ref List<int> initList)
        {
            // Converts timediff from seconds to milliseconds to match the map's times.
            var timebased = timediff * 1000; 
            ConfigMap<BuyuBeatTemp>  map = new ConfigMap<BuyuBeatTemp>("beatmap/beatMap_" + musicId, false);
            var count = map.Count;

            BuyuBeatTemp temp = null;

            List<BuyuBeatData> list = new List<BuyuBeatData>();

            BuyuElementTemp element = null;
            float sTime = 0;

            for (var i = 1; i <= count; i++)
            {
                temp = map.Get(i);
                element = AppMain.Inst.ConfigMgr.BuyuElementConfig.Get(temp.elementID);
                // 需要预先播放的时间
                // 注意这里是提早需要播放的时间，而不是弹出移动的时间
                sTime = temp.time - element.preBeats * timebased / BuyuManager.Inst.gameSpeed;
                list.Add(new BuyuBeatData(temp.elementID, sTime, temp.holdTime));

                if (!initList.Contains(temp.elementID))
                {
                    initList.Add(temp.elementID);
                }
            }

            list.Sort();

            UnityEngine.Debug.Log("beatedata over");
            return list;
        }

    }
}

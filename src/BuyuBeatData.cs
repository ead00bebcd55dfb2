/*
 * One scheduled beat of a song: the element to spawn, its hold length and the music time in
 * milliseconds at which to spawn it. CompareTo orders beats by createTime, so List.Sort gives play
 * order, which BuyuManager.Tick walks with a moving index.
 */
using System;

namespace Game
{
    public class BuyuBeatData : IComparable<BuyuBeatData>
    {
        public int eleId;
        public int length;
        public float createTime;

        public BuyuBeatData(int id, float ctime, int len)
        {
            eleId = id;
            length = len;
            createTime = ctime;
        }

        public int CompareTo(BuyuBeatData other)
        {
            if (other.createTime < createTime)
            {
                return 1;
            }
            if (other.createTime > createTime)
            {
                return -1;
            }

            return 0;
        }

    }
}

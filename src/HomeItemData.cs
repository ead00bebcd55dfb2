/*
 * One furniture item owned by the player: its id and the time it was got. Its config template is
 * fetched on the first Temp access and cached in a non-serialized field, so a loaded item fetches
 * it again.
 */
using System;

namespace Game
{
    [System.Serializable]
    public class HomeItemData
    {
        public int id;
        [NonSerialized]
        private SpecialItemTemp temp;
        public string time;//获得时间

        public HomeItemData()
        {

        }
        public SpecialItemTemp Temp
        {
            get
            {
                if (temp == null)
                {
                    temp = AppMain.Inst.ConfigMgr.SpecialItemConfig.Get(id);
                }
                return temp;
            }
        }

        public HomeItemData CreateByTemp(int id)
        {
            SpecialItemTemp tem = AppMain.Inst.ConfigMgr.SpecialItemConfig.Get(id);
            // Sets id and time on this instance and returns it. The "U" format gives the full
            // universal date and time.
            this.id = id;
            this.time = DateTime.Now.ToString("U");
            return this;
        }
    }
}

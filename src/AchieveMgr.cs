/*
 * A lazily created singleton that, on first access, builds the achievement save and loads it from
 * storage through GetSave.
 */
using UnityEngine;

namespace Game
{
    public class AchieveMgr
    {
        static AchieveMgr _inst;
        public AchieveSave achieveSave;

        public AchieveMgr()
        {
            achieveSave = new AchieveSave();
            achieveSave.GetSave();
        }

        public static AchieveMgr Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new AchieveMgr();
                }

                return _inst;
            }
        }
    }
}

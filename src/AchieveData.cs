/*
 * Tracks one player's progress on a single achievement. The entry is saved with the rest of the
 * save data, but its config template is looked up by id and cached. CreateById starts a fresh
 * entry, and Check counts matching game events until the count reaches the template's times, which
 * sets Status 2. GetAward pays a Status 2 entry and moves it to Status 3. CompareTo orders entries
 * by the template's sort value.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class AchieveData : IComparable<AchieveData>
    {
        public int id;
        public int count;
        /// <summary>
        /// The template is not written to the save, so after loading it is null and the Temp getter
        /// fetches it again from config by id.
        /// </summary>
        [NonSerialized]
        AchieveTemp temp;
        public int Status;

        public AchieveData()
        { 
        }

        public AchieveTemp Temp
        {
            get {
                if (temp == null)
                {
                    temp = AppMain.Inst.ConfigMgr.AchieveConfig.Get(id);
                }
                return temp; 
            }
        }

        /// <summary>
        /// Resets the count and returns this, so a new entry can be built and added in one
        /// expression.
        /// </summary>
        public AchieveData CreateById(int id)
        { 
            this.id = id;
            temp = AppMain.Inst.ConfigMgr.AchieveConfig.Get(id);
            count = 0;
            return this;
        }

        public void Repair()
        { 
            
        }

        /// <summary>
        /// Counts one step when the type matches and the target is 0 (any) or equals param;
        /// finished entries (Status 2) stop counting. A counted step returns true, so the caller
        /// saves it.
        /// </summary>
        public bool Check(int type, int param)
        { 
            if (type != Temp.needType)
            {
                return false;
            }
            if (Status == 2)
            { 
                return false;
            }

            if (Temp.typeTarget == 0 || Temp.typeTarget == param)
            {
                count++;
                checkComplete();
                return true;
            }
            return false;
        }

        void checkComplete()
        {
            // The count is tested for equality, so reaching times exactly marks the entry done.
            // For example, with times 3 the third counted step sets Status 2, and from then on
            // Check returns false at its status guard.
            if (count == Temp.times)
            { 
                Status = 2;
            }

        }

        public int CompareTo(AchieveData other)
        {
            // Ascending by template sort, so List.Sort puts lower sort values first.
            if (other.Temp.sort < Temp.sort)
            {
                return 1;
            }
            if (other.Temp.sort > Temp.sort)
            {
                return -1;
            }
            return 0;
        }

        public void GetAward()
        { 
            if(Status != 2)
            {
                return;
            }
            // An awardType of 0 only logs and 1 adds the award amount as money. Any other value
            // pays nothing but still falls through to Status 3.
            switch (Temp.awardType)
            { 
                case 0:
                    UnityEngine.Debug.Log("not item");
                    break;
                case 1:
                    GlobalData.Player.AddMoney(Temp.award);
                    break;
            }
            // Status 3 makes a second call return at the guard, so the award is paid once.
            Status = 3;
        }
    }
}

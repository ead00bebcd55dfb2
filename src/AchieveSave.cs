/*
 * Owns the player's achievement list, which is saved and loaded as one serialized object. GetSave
 * reads the stored bytes and either builds a fresh list or copies the list and version out of the
 * deserialized object. Check passes a game event to every entry and asks the save manager to
 * persist only when at least one entry counted it. GetAchieveByType filters the list by template
 * type for display.
 */
using System;
using System.Collections.Generic;

namespace Game
{

    [Serializable]
    public class AchieveSave
    {
        public List<AchieveData> AchieveList;
        int achieveVersion;

        public AchieveSave()
        { 
        }

        public void GetSave()
        { 
            var data = AppMain.Inst.SaveMgr.LoadAchieve();
            // An empty byte array means nothing was saved yet, so a fresh list is built instead of
            // deserializing.
            if (data.Length == 0)
            {
                createNew();
                return;
            }
            // Only the fields are copied out of the deserialized object, so this instance, the one
            // AchieveMgr holds, stays in use.
            AchieveSave save = Util.BytesToObject(data) as AchieveSave;
            achieveVersion = save.achieveVersion;
            AchieveList = save.AchieveList;

            if (achieveVersion != GameConst.AchieveVersion)
            {
            }
        }

        void createNew()
        { 
            achieveVersion = GameConst.AchieveVersion;
            AchieveList = new List<AchieveData>();
            // Builds ids 1 through Count, for example 1, 2, 3, 4 when the config has 4 entries, so
            // it relies on achievement ids being numbered consecutively from 1.
            for (int i = 1; i <= AppMain.Inst.ConfigMgr.AchieveConfig.Count; i++)
            {
                AchieveList.Add(new AchieveData().CreateById(i));
            }
        }

        void repair()
        {
            var changed = false;
            // Removal is done in a second pass because removing from a List inside its own foreach
            // throws InvalidOperationException.
            List<AchieveData> deleteList = new List<AchieveData>();

            // find removable
            foreach (var achieve in AchieveList)
            {
                if (!AppMain.Inst.ConfigMgr.AchieveConfig.ContainsKey(achieve.id))
                {
                    deleteList.Add(achieve);
                }
            }

            // need delete
            if (deleteList.Count != 0)
            {
                changed = true;
                foreach (var achieve in deleteList)
                {
                    AchieveList.Remove (achieve);
                }
                deleteList.Clear();
                deleteList = null;
            }

            if (changed)
            {
                save();
            }
        }

        public List<AchieveData> GetAchieveByType(int type)
        {
            // Type 0 returns the stored list itself rather than a new list, so a caller that
            // changes it changes the saved achievements.
            if (type == 0)
            {
                return AchieveList;
            }
            List<AchieveData> list = new List<AchieveData>();
            foreach (var achieve in AchieveList)
            {
                if (achieve.Temp.type == type)
                {
                    list.Add(achieve);
                }
            }
            return list;

        }

        public void Check(int checkType, int param)
        {
            var changed = false;
            foreach (var achieve in AchieveList)
            {
                if (achieve.Check(checkType, param))
                {
                    changed = true;
                }
            }
            if (changed)
            {
                save();
            }
        }

        void save()
        {
            AppMain.Inst.SaveMgr.SaveAchieve();
        }

        public byte[] SaveByte()
        {
            // Serializes this whole object, list and version together, into the byte form that
            // GetSave reads back.
            return Util.ObjectToBytes(this);
        }

        void checkVersion()
        { 
        }

    }
}

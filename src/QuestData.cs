/*
 * Runtime state of one quest: its template id, its status and its progress counter. The template
 * is loaded lazily from QuestConfig by id and is skipped by serialization, so a deserialized
 * instance reloads it on first access. Check applies one progress report and may promote the quest
 * to Achieve. A status change broadcasts QuestStatusChange, while assigning the same status again
 * broadcasts nothing.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class QuestData
    {
        public int id;
        private QuestStatus status;
        public int needNum;
        public int num;
        [NonSerialized]
        private QuestTemp temp;

        public QuestStatus Status
        {
            get { return status; }
            set
            {
                if (status != value)
                {
                    status = value;
                    GEventCenter<string>.Inst.DispatchEvent("QuestStatusChange", null);
                }
            }
        }

        public QuestTemp Temp
        {
            get
            {
                if (temp == null)
                {
                    temp = AppMain.Inst.ConfigMgr.QuestConfig.Get(id);
                }
                return temp;
            }
            set
            {
                temp = value;
            }
        }

        public void Check(int ctype, int param, int fishid, int level)
        {
            // Reading Temp first loads temp, so the later direct uses of temp find it set. A
            // template fish of 0 accepts any fishid.
            if (fishid != Temp.fish && temp.fish != 0)
            {
                return;
            }

            if (Status != QuestStatus.Doing)
            {
                return;
            }

            // With the default level 0 passed by QuestMgr.CheckQuest, only quests with difficulty
            // 1 get past this check.
            if (Temp.difficulty != 1 && level < 2)
            {
                return;
            }
            //这俩条件要等于 或者
            if (ctype == Temp.questType)
            {
                if (ctype != QuestMgr.QuestType_Buyu && ctype != QuestMgr.QuestType_Ship)
                {
                    if (param >= temp.condition)
                    {
                        num++;
                    }
                }
                else
                {
                    if (param == temp.condition || param == 0)
                    {
                        num++;
                    }
                }
            }

            // Evaluated after every report that passes the filters above, whether or not its type
            // matched.
            if (num >= needNum)
            {
                Status = QuestStatus.Achieve;
            }
        }

        public QuestData CreateByTempId(int id)
        {
            QuestTemp t = AppMain.Inst.ConfigMgr.QuestConfig.Get(id);
            this.id = t.id;
            Status = QuestStatus.UnAccept;
            needNum = t.needNum;
            num = 0;
            this.Temp = t;
            return this;
        }
    }
}

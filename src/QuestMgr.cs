/*
 * Static rules for the player's one active quest, held in GlobalData.Player.CurQuest, and for the
 * list of quest ids the player may accept. AddQuest turns an acceptable id into the active quest,
 * and CheckQuest forwards game progress to it. FinishQuest pays the award, clears the active quest
 * and unlocks the quests that follow it. The Check* helpers tell which NPC should offer, wait on
 * or close a quest, from the active quest's status and the NPC ids in the templates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class QuestMgr
    {

        /// <summary>
        /// Values of QuestTemp.questType and of the ctype passed to CheckQuest. QuestData.Check
        /// compares types 1 and 8 by exact param and all others by param being at least the
        /// condition.
        /// </summary>
        public const int QuestType_Buyu = 1;
        public const int QuestType_Combo = 2;
        public const int QuestType_Hp = 3;
        public const int QuestType_Hit = 4;
        public const int QuestType_Score = 5;
        public const int QuestType_Gold = 6;
        public const int QuestType_Npc = 7;//与NPC交互
        public const int QuestType_Ship = 8;//是否已经获得船的解锁

        public static void CheckQuest(int ctype, int param, int fishid, int level = 0)
        {
            if (GlobalData.Player.CurQuest == null)
            {
                return;
            }
            GlobalData.Player.CurQuest.Check(ctype, param, fishid, level);
        }

        /// <summary>
        /// Seeds the acceptable list, never adding an id twice.
        /// </summary>
        public static void InitNewRoleQuest(PlayerInfo player, int id)
        {
            if (!player.CanAcceptQuestList.Contains(id))
            {
                player.CanAcceptQuestList.Add(id);
            }
        }

        public static void AddQuest(int id)
        {
            if (GlobalData.Player.CurQuest != null)
            {
                return;
            }

            if (!canAccept(id))
            {
                return;
            }

            QuestData data = new QuestData().CreateByTempId(id);
            GlobalData.Player.CurQuest = data;
            // Doing is set only after the quest is stored in CurQuest, so QuestStatusChange fires
            // while CurQuest already refers to the new quest.
            data.Status = QuestStatus.Doing;
            // A ship quest replays each owned ship as a report, so a ship the player already owns
            // can count at once. These reports pass fishid 0 and the default level 0, so they
            // count only for a quest whose fish is 0 and whose difficulty is 1.
            if (data.Temp.questType == QuestMgr.QuestType_Ship)
            {
                foreach (int shipid in GlobalData.Player.Ships)
                {
                    CheckQuest(QuestMgr.QuestType_Ship, shipid, 0);
                }
            }
        }

        public static void FinishQuest()
        {
            if (GlobalData.Player.CurQuest == null)
            {
                return;
            }

            // This local reference keeps the quest after RemoveQuest clears CurQuest, so its
            // template still drives the award check and the unlocks below.
            QuestData CurQuest = GlobalData.Player.CurQuest;
            AwardManager.GetAward(CurQuest.Temp);
            RemoveQuest(CurQuest);

            for (int i = 0; i < CurQuest.Temp.nextquest.Length; i++)
            {
                if (!GlobalData.Player.CanAcceptQuestList.Contains(CurQuest.Temp.nextquest[i]))
                {
                    GlobalData.Player.CanAcceptQuestList.Add(CurQuest.Temp.nextquest[i]);
                }
            }

            Debug.Log("任务完成");
            if (CurQuest.Temp.nextquest.Length == 0)//主线最后任务
            {
                AppMain.Inst.ViewMgr.GetView<ThanksPanel>("ThanksPanel").Show();
            }

            GEventCenter<string>.Inst.DispatchEvent("QuestStatusChange", null);
        }

        public static void RemoveQuest(QuestData data)
        {
            GlobalData.Player.CurQuest = null;
            GlobalData.Player.CanAcceptQuestList.Remove(data.id);
        }

        //可完成面板
        public static bool CheckFinishiNpc(int npcid)
        {
            if (GlobalData.Player.CurQuest == null)
            {
                return false;
            }

            if (GlobalData.Player.CurQuest.Status == QuestStatus.Achieve && GlobalData.Player.CurQuest.Temp.finishNPC == npcid)
            {
                return true;
            }
            return false;
        }

        //可接受 面板
        public static bool CheckAcceptNpc(int npcid)
        {
            if (GlobalData.Player.CurQuest != null)
            {
                return false;
            }

            // Returns true as soon as any acceptable quest names this NPC as its acceptNPC. While
            // a quest is active, no NPC offers one.
            QuestTemp temp = null;
            foreach (int id in GlobalData.Player.CanAcceptQuestList)
            {
                temp = AppMain.Inst.ConfigMgr.QuestConfig.Get(id);
                if (npcid == temp.acceptNPC)
                {
                    return true;
                }
            }
            return false;
        }

        //传送时查询，NPC是否在等待
        public static bool CheckWaitNpc(int npcid)
        {
            if (GlobalData.Player.CurQuest == null)
            {
                return false;
            }

            if (GlobalData.Player.CurQuest.Temp.finishNPC == npcid && GlobalData.Player.CurQuest.Status == QuestStatus.Doing)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the template of the first acceptable quest whose acceptNPC matches, or null if
        /// the list is empty.
        /// </summary>
        public static QuestTemp GetQuestTempByNpcId(int npcid)
        {
            QuestTemp temp = null;
            foreach (int id in GlobalData.Player.CanAcceptQuestList)
            {
                temp = AppMain.Inst.ConfigMgr.QuestConfig.Get(id);
                if (npcid == temp.acceptNPC)
                {
                    break;
                }
            }
            return temp;
        }

        static bool hasQuest(int id)
        {
            if (GlobalData.Player.CurQuest == null)
            {
                return true;
            }
            return false;
        }

        static bool canAccept(int id)
        {
            QuestTemp temp = AppMain.Inst.ConfigMgr.QuestConfig.Get(id);
            // appearType 0 always allows. 1 needs the ship appearNeed, 2 needs the fish appearNeed
            // in FishList, and any other value refuses.
            switch (temp.appearType)
            {
                case 0:
                    return true;
                case 1:
                    if (GlobalData.Player.HasShip(temp.appearNeed))
                    {
                        return true;
                    }
                    break;
                case 2:
                    if (GlobalData.Player.FishList.Contains(temp.appearNeed))
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
    }
}

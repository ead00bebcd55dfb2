using System;
using UnityEngine;
using FairyGUI;
using Spine.Unity;

namespace Game
{
    /// <summary>
    /// One harbour NPC (MainScene/SpineBtn): its spine model in holder, its quest mark on
    /// controller status and its talk line in talkText. Named "npc" + its portNPC id.
    /// </summary>
    public class SpineBtn : GComponent
    {
        public const int Status_None = 0;
        public const int Status_Accept = 1;
        public const int Status_Wait = 2;
        public const int Status_Claim = 3;

        public PortNPCTemp Temp;
        /// <summary>
        /// Given by SpineBtnMgr.AddFun; never run when noFunc is set.
        /// </summary>
        public Action Fun;
        private bool noFunc;

        GGraph holder;
        GTextField talkText;
        Controller statusCon;
        SkeletonAnimation anim;
        float talkTime = 2;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            holder = GetChild("holder").asGraph;
            talkText = GetChild("talkText").asTextField;
            statusCon = GetController("status");
            talkText.visible = false;
            onClick.Add(clickBtn);
        }

        public void SetData(PortNPCTemp temp, bool nofunc)
        {
            Temp = temp;
            noFunc = nofunc;
            name = "npc" + temp.id;
            SetXY(temp.position[0], temp.position[1]);
            talkText.SetXY(temp.talkPosition[0], temp.talkPosition[1]);
            GameObject model = AppMain.Inst.ModelMgr.CreateSpineModelForUI("Model/NPC/" + temp.model);
            holder.SetNativeObject(new GoWrapper(model));
            anim = model.GetComponent<SkeletonAnimation>();
            if (temp.isAnim == 1)
            {
                SpineUtil.PlayAction(anim, "idle", true);
            }
        }

        public void SetStatus(int status)
        {
            statusCon.selectedIndex = status;
        }

        /// <summary>
        /// Claim a quest ending here; else accept one starting here; else hand over an item this
        /// NPC gives; else its function; else a line of talk.
        /// </summary>
        void clickBtn()
        {
            int id = Temp.id;
            if (QuestMgr.CheckFinishiNpc(id))
            {
                showQuest();
                return;
            }
            if (QuestMgr.CheckAcceptNpc(id))
            {
                QuestMgr.AddQuest(QuestMgr.GetQuestTempByNpcId(id).id);
                // AddQuest refuses a quest whose appear condition is not met.
                if (GlobalData.Player.CurQuest != null)
                {
                    GEventCenter<string>.Inst.DispatchEvent("QuestStatusChange", null);
                    showQuest();
                    return;
                }
            }
            int itemid = getItemId(id);
            if (itemid != -1)
            {
                DropItemPanel panel = AppMain.Inst.ViewMgr.GetView<DropItemPanel>("DropItemPanel");
                panel.Show();
                panel.ShowByNPCid(id);
                // Given once: the item is now in the home's item list.
                GlobalData.Player.HomeData.CanGetItemIdList.Remove(itemid);
                return;
            }
            if (Fun != null && !noFunc)
            {
                Fun();
                return;
            }
            talk();
        }

        void showQuest()
        {
            AppMain.Inst.ViewMgr.GetView<QuestPanel>(typeof(QuestPanel).Name).Show();
        }

        /// <summary>
        /// The first item the player can get whose getNPC is this NPC, as DropItemPanel picks it;
        /// -1 when none.
        /// </summary>
        int getItemId(int npcid)
        {
            foreach (int itemid in GlobalData.Player.HomeData.CanGetItemIdList)
            {
                if (AppMain.Inst.ConfigMgr.SpecialItemConfig.Get(itemid).getNPC == npcid)
                {
                    return itemid;
                }
            }
            return -1;
        }

        void talk()
        {
            if (Temp.talkID == null || Temp.talkID.Length == 0)
            {
                return;
            }
            int talkid = Temp.talkID[RandomUtil.Random(0, Temp.talkID.Length)];
            talkText.text = AppMain.Inst.ConfigMgr.TalkConfig.Get(talkid).word;
            talkText.visible = true;
            Timers.inst.Remove(hideTalk);
            Timers.inst.Add(talkTime, 1, hideTalk);
        }

        void hideTalk(object o)
        {
            talkText.visible = false;
        }
    }
}

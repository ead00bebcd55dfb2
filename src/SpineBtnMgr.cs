using System;
using System.Collections.Generic;
using FairyGUI;

namespace Game
{
    /// <summary>
    /// The harbour's NPC buttons: one SpineBtn (MainScene/SpineBtn) per portNPC row, by row id.
    /// </summary>
    public class SpineBtnMgr
    {
        private Dictionary<int, SpineBtn> btnDic = new Dictionary<int, SpineBtn>();

        /// <summary>
        /// NPCs in nofunc never run the function AddFun gives them.
        /// </summary>
        public void SetView(GComponent view, int[] nofunc)
        {
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("MainScene", "SpineBtn"), typeof(SpineBtn));
            foreach (int id in AppMain.Inst.ConfigMgr.PortNpcConfig.Keys())
            {
                SpineBtn btn = UIPackage.CreateObject("MainScene", "SpineBtn").asCom as SpineBtn;
                btn.SetData(AppMain.Inst.ConfigMgr.PortNpcConfig.Get(id), Array.IndexOf(nofunc, id) >= 0);
                view.AddChild(btn);
                btnDic.Add(id, btn);
            }
        }

        public SpineBtn GetBtnById(int id)
        {
            SpineBtn btn;
            btnDic.TryGetValue(id, out btn);
            return btn;
        }

        public void AddFun(int id, Action fun)
        {
            SpineBtn btn = GetBtnById(id);
            if (btn != null)
            {
                btn.Fun = fun;
            }
        }

        /// <summary>
        /// Marks each NPC: a quest to claim here, one to accept, one being done, or nothing.
        /// </summary>
        public void ChangeQuestStatus()
        {
            foreach (var btn in btnDic.Values)
            {
                int id = btn.Temp.id;
                if (QuestMgr.CheckFinishiNpc(id))
                {
                    btn.SetStatus(SpineBtn.Status_Claim);
                }
                else if (QuestMgr.CheckAcceptNpc(id))
                {
                    btn.SetStatus(SpineBtn.Status_Accept);
                }
                else if (QuestMgr.CheckWaitNpc(id))
                {
                    btn.SetStatus(SpineBtn.Status_Wait);
                }
                else
                {
                    btn.SetStatus(SpineBtn.Status_None);
                }
            }
        }
    }
}

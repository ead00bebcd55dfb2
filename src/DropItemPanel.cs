/*
 * Grants a home item tied to an NPC. It takes the first id in the player's obtainable item list
 * whose config names that NPC, shows its icon, adds a new item of that id to the player's home
 * items, and hides once transition t0 ends. If no entry matches, the panel disposes itself without
 * granting anything.
 */
using FairyGUI;
using UnityEngine;

namespace Game
{
    public class DropItemPanel : BasePanel
    {
        private GLoader itemLoader;
        private int itemid;
        private SpecialItemTemp itemTemp;
        private Transition trans;

        public DropItemPanel()
        {
            PanelName = "DropItemPanel";
            pkgName = "DropItem";
            objName = "DropItemPanel";
            CreateUI();
        }


        protected override void OnInit()
        {
            base.OnInit();
            itemLoader = this.contentPane.GetChild("itemLoader").asLoader;
            trans = this.contentPane.GetTransition("t0");
        }

        public void ShowByNPCid(int npcid)
        {
            // -1 means no obtainable item names this NPC, which also covers an empty list.
            itemid = getItemid(npcid);

            if(itemid == -1)
            {
                //掉落的道具已经存在
                Dispose();
                return;
            }
            itemTemp = AppMain.Inst.ConfigMgr.SpecialItemConfig.Get(itemid);
            itemLoader.url = "Image/HomeItem/" + itemTemp.icon;

            GlobalData.Player.HomeData.ItemList.Add(new HomeItemData().CreateByTemp(itemid));
            trans.Play(Hide);
        }

        /// <summary>
        /// 根据NPC获取道具
        /// </summary>
        /// <param name="npcid"></param>
        /// <returns></returns>
        private int getItemid(int npcid)
        {
            SpecialItemTemp temp = null;
            // Entries are checked in list order and the first match wins.
            foreach (var itemid in GlobalData.Player.HomeData.CanGetItemIdList)
            {
                temp = AppMain.Inst.ConfigMgr.SpecialItemConfig.Get(itemid);
                if (temp.getNPC == npcid)
                {
                    return temp.id;
                }
            }
            return -1;
        }
    }
}

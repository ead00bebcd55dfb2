/*
 * Skin shop for ships in a looping virtual list, where the item one after the first visible child
 * is the selection. When a scroll ends, setCurInfo reads that ship and sets the buy, use or
 * equipped page, the name and the description. It also tells every visible ShipSkinItem which ship
 * is current; only that item then runs its animation cycle, while the others stop in their setup
 * pose. Buttons that act on the selection do nothing while a scroll is running. Each ShipSkinItem
 * owns one ship-and-role model and rebuilds it only when the renderer gives it a different skin
 * id.
 */
using FairyGUI;
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ShipSkinItem : GComponent
    {
        private GGraph shipPoint;

        private int id;
        private ShipRoleModel shiproleModel;
        Spine.Unity.SkeletonAnimation shipAnim;
        Spine.Unity.SkeletonAnimation roleAnim;
        /// <summary>
        /// Counts completed loops of the current default animation; four of them trigger the next
        /// level-up.
        /// </summary>
        int actCount;
        /// <summary>
        /// True only on the item showing the selected ship; OnComplete ignores events otherwise.
        /// </summary>
        bool iscur;
        public ShipSkinItem() : base()
        {

        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            shipPoint = GetChild("shipPoint").asGraph;
        }

        /// <summary>
        /// The virtual list reuses items, so the model is rebuilt only when the skin id changes.
        /// getSkinById must run first because it sets shipAnim before OnComplete is attached to it.
        /// Role visibility is refreshed on every call, since ownership can change between renders.
        /// </summary>
        public void SetData(int skinid, int index)
        {
            if (id != skinid)
            {
                id = skinid;
                shipPoint.SetNativeObject(new GoWrapper(getSkinById(id)));
                shipAnim.state.Complete += OnComplete;
            }
            SetRoleVis();
        }

        /// <summary>
        /// The role figure shows only when the player owns this ship.
        /// </summary>
        public void SetRoleVis()
        {
            if (!GlobalData.Player.Ships.Contains(id))
            {
                shiproleModel.Rolemodel.gameObject.SetActive(false);
            }
            else
            {
                shiproleModel.Rolemodel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Creates the model and caches its ShipRoleModel component, ship animation and role
        /// animation in the fields that SetData, SetAction and OnComplete use.
        /// </summary>
        private GameObject getSkinById(int skinId)
        {
            GameObject go = AppMain.Inst.ModelMgr.CreateShipRoleModel();
            shiproleModel = go.GetComponent<ShipRoleModel>();
            shiproleModel.AnimSpeed = 1.0626993f;
            shipAnim = shiproleModel.GetShipAnim();
            roleAnim = shiproleModel.Rolemodel.Anim;
            shiproleModel.SetSkin(skinId);
            return go;
        }


        /// <summary>
        /// The selected item restarts its level-up count, while other items clear their animation
        /// tracks and return to the setup pose; every item then calls PlayFDefault.
        /// </summary>
        public void SetAction(int id)
        {
            if (this.id == id)
            {
                iscur = true;
                actCount = 0;
            }
            else
            {
                iscur = false;
                shipAnim.state.ClearTracks();
                shipAnim.skeleton.SetToSetupPose();
            }
            shiproleModel.PlayFDefault();
        }

        /// <summary>
        /// Cycle for the selected item: four completed fDefault loops lead to LevelUp(2), four
        /// fDefault2 loops to LevelUp(3), and four fDefault3 loops to LevelUp(1). When fLevelup1 or
        /// fLevelup2 completes, PlayFDefault is called again. One counter serves all stages and is
        /// reset to 0 at each level-up.
        /// </summary>
        void OnComplete(Spine.TrackEntry t)
        {
            if(!iscur)
            {
                return;
            }
            if (t.Animation.Name == "fDefault")
            {
                actCount++;
                if (actCount == 4)
                {
                    actCount = 0;
                    shiproleModel.LevelUp(2);
                }
            }
            if(t.Animation.Name == "fLevelup1")
            {
                shiproleModel.PlayFDefault();
            }
            if (t.Animation.Name == "fDefault2")
            {
                actCount++;
                if (actCount == 4)
                {
                    actCount = 0;
                    shiproleModel.LevelUp(3);
                }
            }
            if (t.Animation.Name == "fLevelup2")
            {
                shiproleModel.PlayFDefault();
            }
            if (t.Animation.Name == "fDefault3")
            {
                actCount++;
                if (actCount == 4)
                {
                    actCount = 0;
                    shiproleModel.LevelUp(1);
                }
            }
        }
    }
}

namespace Game
{
    public class ShipSkinPanel : BasePanel
    {
        private GButton buyBtn;
        private NormalBtn useBtn;
        private GButton backBtn;
        private GButton preBtn;
        private GButton nextBtn;
        private GTextField descText;
        private GLoader nameLoader;

        private GList shipList;
        /// <summary>
        /// Index into shipIdList; setCurInfo wraps it into range.
        /// </summary>
        int curSelectIndex;
        private List<int> shipIdList;
        private ShipTemp curShipTemp;
        /// <summary>
        /// Set while the list scrolls; the buy, use and arrow handlers return early during that
        /// time.
        /// </summary>
        private bool isScrolling;
        private Controller c1;
        public ShipSkinPanel() : base()
        {
            PanelName = "ShipSkinPanel";
            pkgName = "ShipSkinPanel";
            objName = "ShipSkinPanel";

            CreateUI();
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.contentPane.MakeFullScreen();
            shipList = this.contentPane.GetChild("shipList").asList;
            shipList.itemRenderer = renderShipList;
            shipList.SetVirtualAndLoop();
            this.shipList.scrollItemToViewOnClick = false;

            this.shipList.scrollPane.onScroll.Add(scrollEffect);
            this.shipList.scrollPane.onScrollEnd.Add(scrollend);

            preBtn = this.contentPane.GetChild("preBtn").asButton;
            nextBtn = this.contentPane.GetChild("nextBtn").asButton;

            useBtn = this.contentPane.GetChild("n3").asCom as NormalBtn;
            backBtn = this.contentPane.GetChild("n17").asButton;
            buyBtn = this.contentPane.GetChild("n32").asButton;
            descText = this.contentPane.GetChild("n18").asTextField;
            nameLoader = this.contentPane.GetChild("nameLoader").asLoader;
            preBtn.onClick.Add(clickPreBtn);
            nextBtn.onClick.Add(clickNextBtn);
            c1 = contentPane.GetController("c1");
            useBtn.onClick.Add(clickUse);
            buyBtn.onClick.Add(clickBuy);
            // Back simply disposes the panel.
            backBtn.onClick.Add(Dispose);
            // Sorts the ship ids once; renderShipList maps list indexes onto this order.
            buildKeysList();
        }
        

        protected override void setItemExtension()
        {
            base.setItemExtension();
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "ShipSkinItem"), typeof(ShipSkinItem));
        }

        protected override void OnShown()
        {
            base.OnShown();
            AppMain.Inst.SoundMgr.PlayBackGroundById(2,true,false);
            // Setting numItems here renders the items, which builds each ShipSkinItem's model on
            // first use.
            shipList.numItems = AppMain.Inst.ConfigMgr.ShipConfig.Count;
            UIUtils.ShowOverScreenPanel();
            // The -1 is there because the selected item sits one after the first visible child, so
            // the equipped ship is the selected one.
            var index = shipIdList.IndexOf(GlobalData.Player.ShipId);
            index--;
            UnityEngine.Debug.Log("UseIndex to view " + index);
            shipList.ScrollToView(index, true);
        }

        protected override void OnHide()
        {
            base.OnHide();
            UIUtils.HideOverScreenPanel();
        }

        private void buildKeysList()
        {
            shipIdList = new List<int>();
            var keys = AppMain.Inst.ConfigMgr.ShipConfig.Keys();
            foreach (var id in keys)
            {
                shipIdList.Add(id);
            }
            shipIdList.Sort();
        }

        private void updateDesc()
        {

        }

        private void updateSkin()
        {

        }



        /// <summary>
        /// Re-applies the current selection, reading ownership and the equipped ship again.
        /// </summary>
        public void Refresh()
        {
            setCurInfo(curSelectIndex);
        }





        #region 点击事件
        private void clickBuy()
        {
            if (isScrolling)
            {
                return;
            }
            // Passes the ship's id and its money value to the purchase flow.
            UIUtils.BuySkin(curShipTemp.id, curShipTemp.money);
        }

        private void clickUse()
        {
            if (isScrolling)
            {
                return;
            }
            // Equips only an owned ship, then re-applies the selection so the page switches to
            // equipped.
            if (GlobalData.Player.HasShip(curShipTemp.id))
            {
                GlobalData.Player.ShipId = curShipTemp.id;
                setCurInfo(curSelectIndex);
            }

        }

        private void clickPreBtn()
        {
            if (isScrolling)
            {
                return;
            }
            // Scrolls one item back from the first one in view; the selection updates in
            // scrollend.
            shipList.ScrollToView(shipList.GetFirstChildInView()-1, true);
        }

        private void clickNextBtn()
        {
            if (isScrolling)
            {
                return;
            }
            // Scrolls one item forward; the selection updates in scrollend.
            shipList.ScrollToView(shipList.GetFirstChildInView() + 1, true);
        }
        #endregion

          #region ui 函数

        private void renderShipList(int index, GObject obj)
        {
            ShipSkinItem item = (ShipSkinItem)obj;
            item.SetData(shipIdList[index], index);
        }

        private void scrollEffect()
        {
            isScrolling = true;
        }

        private void scrollend()
        {
            // The selection is the child after the first one in view; setCurInfo wraps the index.
            setCurInfo(shipList.GetFirstChildInView()+1);
            isScrolling = false;
        }

        /// <summary>
        /// The index can reach the ship count at the end of the loop, so it is wrapped: with 5
        /// ships and item 4 first in view, 5 % 5 = 0. Page 1 of c1 means equipped, 0 owned but not
        /// equipped, and 2 not owned.
        /// </summary>
        private void setCurInfo(int index)
        {
            curSelectIndex = index % shipIdList.Count;
            curShipTemp = AppMain.Inst.ConfigMgr.ShipConfig.Get(shipIdList[curSelectIndex]);
            if (curShipTemp.id == GlobalData.Player.ShipId)
            {
                c1.selectedIndex = 1;
            }
            else if(GlobalData.Player.Ships.Contains(curShipTemp.id))
            {
                c1.selectedIndex = 0;
            }
            else
            {
                c1.selectedIndex = 2;
            }
            nameLoader.url = "Image/shipName/" + curShipTemp.icon;
            descText.text = curShipTemp.desc;
            // The price is written only for ships not yet owned.
            if (!GlobalData.Player.HasShip(curShipTemp.id))
            {
                buyBtn.title = curShipTemp.money.ToString();
            }
            // Each visible item learns the current ship id, so only the matching item runs its
            // cycle.
            for (var i = 0; i < shipList.numChildren; i++)
            {
                var item = (ShipSkinItem)shipList.GetChildAt(i);
                item.SetAction(curShipTemp.id);
                item.SetRoleVis();
            }
        }
        #endregion
    }
}

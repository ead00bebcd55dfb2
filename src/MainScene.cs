/*
 * Drives the port main screen. OnInit wires the shop, ship shop, home and ship-click areas, builds
 * the spine buttons from PortConfig entry 1, creates the water model and subscribes to quest and
 * ship-skin events. Dispose unsubscribes from both. Each show does the following: resets the
 * player status, builds a ship model in the player's skin, fixes the draw order around n2, makes
 * sure MenuPanel is showing on page 0, plays the entry transition and a sound, and refreshes quest
 * markers. A guide arrow stays visible until the ship is clicked once, which records guide step 4
 * and opens SelectPanel.
 */
using System;
using FairyGUI;
using UnityEngine;

namespace Game
{
	public class MainScene : BasePanel
	{
		GObject shopBtn, shipShopBtn, homeBtn;
		GGraph shipGraph, shipClickMask;
		ShipRoleModel shipModel;
		GGraph shipClicker;
		SpineBtnMgr spineBtnMgr;
		Transition shipEnterT;
		GGraph waterRoot;
		GImage jiantou;

		public MainScene()
		{
			PanelName = "MainScene";
			pkgName = "MainScene";
			objName = "MainScene";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			this.Center ();
			shopBtn = contentPane.GetChild ("shopBtn").asCom;
			shipShopBtn = contentPane.GetChild ("shipShopBtn").asCom;
			homeBtn = contentPane.GetChild ("homeBtn").asCom;
			
			shipGraph = contentPane.GetChild ("shipGraph").asGraph;
			shipClickMask = contentPane.GetChild ("shipClickMask").asGraph;
			shipClickMask.onClick.Add (clickShip);
			shopBtn.onClick.Add (clickShop);
			shipShopBtn.onClick.Add (clickShipShop);
			homeBtn.onClick.Add (clickHome);
			shipEnterT = contentPane.GetTransition ("t0");
			waterRoot = contentPane.GetChild ("waterRoot").asGraph;
			jiantou = contentPane.GetChild("n21").asImage;
			spineBtnMgr = new SpineBtnMgr();
			// The nofunc value from PortConfig entry 1 is passed to the spine button manager.
			spineBtnMgr.SetView(contentPane,AppMain.Inst.ConfigMgr.PortConfig.Get(1).nofunc);
			setWater ();
			addBtnFuns ();
			// Subscribed once per init. The listeners are removed in Dispose.
			GEventCenter<string>.Inst.AddEventListener ("QuestStatusChange", questChange);
			GEventCenter<string>.Inst.AddEventListener ("UpdateShip", updateShipSkin);

		}

		protected override void OnShown()
		{
			base.OnShown();
			GlobalData.Player.PStatus = PlayerStatus.Normal;
			// A new ship model is created through ModelMgr on every show and set as the graph's
			// native object.
			createShip ();
			SpineBtn jeizi = spineBtnMgr.GetBtnById (101);
			// Only on the first show, while the button still lies above n2: swapping again would
			// undo the order.
			if (jeizi != null && contentPane.GetChildIndex(jeizi) > contentPane.GetChildIndex(contentPane.GetChild("n2")))
			{
				// If the button with id 101 exists, its draw order is swapped with n2, and n12
				// then swapped with n2.
				contentPane.SwapChildren (jeizi, contentPane.GetChild("n2").asImage);
				contentPane.SwapChildren (contentPane.GetChild("n12").asImage, contentPane.GetChild("n2").asImage);
			}
			AppMain.Inst.SoundMgr.PlayBackGroundById (8, true,false);
			// MenuPanel is shown only if hidden, but it is switched to page 0 on every show.
			if(AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel").isShowing==false)
			{
				AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel").Show();
			}
			AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel").ChangePage(0);
			shipEnterT.Play ();
			AppMain.Inst.SoundMgr.PlayEffectById (10);
			// The arrow stays visible until guide step 4 is in the player's list, which clickShip
			// adds.
			if (!GlobalData.Player.GuideList.Contains (4)) {
				jiantou.visible = true;
			} else {
				jiantou.visible = false;
			}
			// The event argument is unused, so null triggers the same quest refresh as a real
			// event.
			questChange(null);
		}

		protected override void setItemExtension()
		{
			base.setItemExtension();
		}

		void enterShip()
		{
		}

		void clickShop()
		{
			// The shop and home buttons both show the same text, CNConfig entry 38.
			ShowTipDialog.CreateTipDialog (AppMain.Inst.ConfigMgr.CNConfig.Get (38).word);
		}

		void clickShipShop()
		{
			AppMain.Inst.ViewMgr.GetView<ShipSkinPanel> ("ShipSkinPanel").Show ();
		}

		void clickHome()
		{
			ShowTipDialog.CreateTipDialog (AppMain.Inst.ConfigMgr.CNConfig.Get (38).word);
		}

		void clickShip()
		{
			// Recording step 4 on the first click keeps the arrow hidden on later shows.
			if (!GlobalData.Player.GuideList.Contains (4)) {
				GlobalData.Player.GuideList.Add (4);
				jiantou.visible = false;
			}
			AppMain.Inst.SoundMgr.PlayEffectById (39);
			AppMain.Inst.ViewMgr.GetView<SelectPanel> ("SelectPanel").Show ();
		}

		void clickSeanNpc()
		{
		}

		void createShip()
		{
			GameObject model = AppMain.Inst.ModelMgr.CreateShipRoleModel();
			shipGraph.SetNativeObject(new GoWrapper(model));
			shipModel = model.GetComponent<ShipRoleModel>();
			shipModel.SetSkin (GlobalData.Player.ShipId);
			shipModel.PlayIdle ();
		}

		void addBtnFuns()
		{
			spineBtnMgr.AddFun(1,clickSeanNpc);
		}

		public void updateShipSkin(GEvent e)
		{
			// This needs shipModel from createShip, so the panel must have been shown at least
			// once.
			shipModel.SetSkin (GlobalData.Player.ShipId);
			shipModel.PlayIdle ();
		}

		void questChange(GEvent e)
		{
			Debug.Log ("Mainscene QuestChange");
			spineBtnMgr.ChangeQuestStatus ();
		}

		public override void Dispose ()
		{
			base.Dispose ();
			GEventCenter<string>.Inst.RemoveEventListener ("QuestStatusChange", questChange);
			GEventCenter<string>.Inst.RemoveEventListener ("UpdateShip", updateShipSkin);

		}

		void setWater()
		{
			GameObject hadWater = AppMain.Inst.ModelMgr.CreateHai ();
			waterRoot.SetNativeObject(new GoWrapper(hadWater));

		}
	}
}

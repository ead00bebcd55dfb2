/*
 * Shows a share card with the fish, QTE grade, full-combo mark, score and track level, filled by
 * showByData. OK plays transition t0. When it ends, the panel is handed to ShareTool.ShareByCom,
 * and one second later reset rescales the card and shows both buttons again. The return button
 * disposes the panel, and hiding cancels any pending reset.
 */
using FairyGUI;

namespace Game
{
	public class SharePanel : BasePanel
	{
		
		GButton returnBtn, okBtn;
		GComponent shareCom;
		GLoader levelLoader;
		GImage fcImg;
		GLoader fishLoader;
		GLoader fishNameLoader;
		GTextField scoreText, starText;
		Controller levelCon;
		Transition shareTrans;
		public SharePanel()
		{
			PanelName = "Share";
			pkgName = "Jiesuan";
			objName = "ShareBG";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			contentPane.MakeFullScreen();
			shareTrans = contentPane.GetTransition ("t0");
			returnBtn = contentPane.GetChild ("n2").asButton;
			okBtn = contentPane.GetChild ("n3").asButton;
			shareCom = contentPane.GetChild ("n1").asCom;
			levelLoader = shareCom.GetChild ("n7").asLoader;
			fcImg = shareCom.GetChild ("n8").asImage;
			fishLoader = shareCom.GetChild ("monster").asLoader;
			fishNameLoader = shareCom.GetChild ("name").asLoader;
			scoreText = shareCom.GetChild ("scoreText").asTextField;
			starText = shareCom.GetChild ("n4").asCom.GetChild ("n121").asTextField;
			levelCon = shareCom.GetChild ("n4").asCom.GetController ("c1");
			shareCom.MakeFullScreen ();
			// The card is centred on a 1920-wide layout. For example, a root 2200 wide gives x =
			// 140, and y centres the card by its own height.
			shareCom.SetXY ((GRoot.inst.width - 1920) / 2, (GRoot.inst.height - shareCom.height) / 2);
			returnBtn.onClick.Add (Dispose);
			okBtn.onClick.Add (clickOk);
		}

		protected override void OnShown()
		{
			base.OnShown();
			UIUtils.ShowOverScreenPanelAllHide ();
		}

		protected override void OnHide()
		{
			// Cancels the pending one-second reset so it cannot touch the card after the panel
			// hides.
			Timers.inst.Remove (reset);
			base.OnHide();
			UIUtils.HideOverScreenPanel ();
		}

		void clickOk()
		{
			shareTrans.Play (playOver);
		}

		void playOver()
		{
			AppMain.Inst.ShareTool.ShareByCom (this);
			// Runs once, one second after sharing starts.
			Timers.inst.Add (1, 1, reset);
		}

		void reset(object o = null)
		{
			shareCom.scale = new UnityEngine.Vector2 (0.8f, 0.8f);
			returnBtn.visible = true;
			okBtn.visible = true;
		}

		public void showByData(QteScoreMgr mgr, FishData fishdata)
		{
			fishNameLoader.url = "Image/FishName/" + fishdata.Temp.icon;
			fishLoader.url = "Image/FishShare/" + fishdata.Temp.icon;
			fcImg.visible = mgr.AllCombo;
			levelLoader.url = "Image/QteLevel/jiesuan_" + mgr.GetLevel();
			scoreText.text = mgr.curScore.ToString();
			int hard = BuyuManager.Inst.hard;
			// The same hard index picks the controller page and the fishingBgmId entry for the
			// level text.
			levelCon.selectedIndex = hard;

			starText.text = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get (fishdata.Temp.fishingBgmId[hard]).fishingLevel.ToString();
			Show();
		}
	}
}

/*
 * Shows the result of a fishing round. Controller c1 selects success (0) or failure (1). ShowBySuc
 * stores the score manager and fish, computes the gold reward and starts transition t0. When t0
 * ends, overSuc counts the gold up frame by frame, credits it to the player and may open a quest
 * reward dialog. ShowByFailed shows a random failure line and the QTE stats. The OK button returns
 * to MainScene, disposing BuyuManager on failure. A callback given to SetHideCb runs once on the
 * next hide.
 */
using FairyGUI;
using System;

namespace Game
{
	public class JiesuanPanel : BasePanel
	{
		Controller c1;
		GTextField goldText;
		GLoader fishNameLoader;
		GTextField failedText;
		NormalBtn restartBtn;
		NormalBtn okBtn;
		FishData fishdata;
		/// <summary>
		/// Invoked and cleared in OnHide, so each callback runs at most once.
		/// </summary>
		Action hideAction;

		GTextField comboText, goodText, perfectText, missText;
		GTextField progressText;
		GImage fullComboImg;
		GLoader levelLoader;
		GTextField scoreText,maxScoreText;
		GTextField newScoreText;
		Transition sucT;
		Controller levelCon;
		GTextField levelText;
		GButton shareBtn;
		QteScoreMgr qtemgr;
		/// <summary>
		/// qtemgr and shareFishData are set only in ShowBySuc and are read by the share button.
		/// </summary>
		FishData shareFishData;

		public JiesuanPanel()
		{
			PanelName = "JiesuanPanel";
			pkgName = "Jiesuan";
			objName = "JiesuanPanel-2";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			contentPane.MakeFullScreen();
			c1 = contentPane.GetController("c1");
			fishNameLoader = contentPane.GetChild("n107").asLoader;
			levelCon = contentPane.GetChild ("n118").asCom.GetController ("c1");
			levelText = contentPane.GetChild ("n118").asCom.GetChild ("n121").asTextField;
			goldText = contentPane.GetChild ("MoneyFont").asTextField;
			sucT = contentPane.GetTransition ("t0");
			newScoreText = contentPane.GetChild ("n111").asTextField;
			maxScoreText = contentPane.GetChild ("Text").asTextField;
			failedText = contentPane.GetChild("n38").asTextField;
			restartBtn = contentPane.GetChild("n15").asCom as NormalBtn;
			okBtn = contentPane.GetChild("n14").asCom as NormalBtn;
			shareBtn = contentPane.GetChild ("n123").asButton;
			shareBtn.onClick.Add (clickShareBtn);
			comboText = contentPane.GetChild("n29").asTextField;
			goodText = contentPane.GetChild("n92").asTextField;
			perfectText = contentPane.GetChild("n95").asTextField;
			missText = contentPane.GetChild("n98").asTextField;
			scoreText = contentPane.GetChild("scoreText").asTextField;
			fullComboImg = contentPane.GetChild("n77").asImage;
			levelLoader = contentPane.GetChild("n76").asLoader;

			restartBtn.onClick.Add(onClickRestart);
			okBtn.onClick.Add(onClickOkBtn);
		}

		protected override void setItemExtension()
		{
			base.setItemExtension();
		}

		protected override void OnShown()
		{
			base.OnShown();
			UIUtils.ShowOverScreenPanelAllHide ();
		}

		protected override void OnHide()
		{
			if (hideAction != null)
			{
				hideAction();
				hideAction = null;
			}
			base.OnHide();
			UIUtils.HideOverScreenPanel ();
		}


		void onClickAdBtn()
		{
		}

		void onClickOkBtn()
		{
			AppMain.Inst.ViewMgr.GetView<MainScene> ("MainScene").Show ();
			// Index 0 is set by ShowBySuc and 1 by ShowByFailed. Both branches show MainScene
			// again, and failure also disposes BuyuManager.
			if (c1.selectedIndex == 0)
			{
				SucFun();
			}
			else
			{
				failedFishing();
			}
			Distroy();
		}

		void SucFun()
		{
			AppMain.Inst.ViewMgr.GetView<MainScene> ("MainScene").Show ();
		}

		void failedFishing()
		{
			BuyuManager.Inst.Dispose();
			AppMain.Inst.ViewMgr.GetView<MainScene>("MainScene").Show();
		}

	

		public void SetHideCb(Action cb)
		{
			hideAction = cb;
		}

		public void ShowByTest()
		{
			Show();
			sucT.Play (overSuc);
		}

		//战斗成功
		public void ShowBySuc(QteScoreMgr scoremgr, int money, FishData data)
		{
			qtemgr = scoremgr;
			shareFishData = data;
			AppMain.Inst.SoundMgr.PlayEffectById (37);
			c1.selectedIndex = 0;
			// Binds playSucSound to the transition's label named sound.
			sucT.SetHook ("sound", playSucSound);
			// overSuc runs when the transition finishes, and it reads goldNum, which is assigned a
			// few lines later but before that end.
			sucT.Play (overSuc);
			fishdata = data;
			// The cast truncates: 33 coins at scale 1.5 give 49.5, so 49.
			goldNum = (int)(money * scoremgr.GetMoneyScale ());
			setQte (scoremgr);
			setFish ();
			Show();

		}

		void overSuc()
		{
			setMoney ();
			checkQuest ();

		}

		void checkQuest()
		{
			

			// The reward dialog needs three things: a current quest in Achieve status, a quest
			// fish that matches this fish, and hard at least 2 when the quest's difficulty is 2.
			if (GlobalData.Player.CurQuest == null || GlobalData.Player.CurQuest.Status != QuestStatus.Achieve) {
				return;
			}
			if (GlobalData.Player.CurQuest.Temp.fish != fishdata.id) {
				return;
			}
			if (GlobalData.Player.CurQuest.Temp.difficulty == 2 && BuyuManager.Inst.hard < 2) {
				return;
			}

			string word = AppMain.Inst.ConfigMgr.CNConfig.Get (47).word;
			// Every "$" in the config text becomes the fish's name.
			word = word.Replace ("$", fishdata.Temp.name);

			ShowRewardDialog.CreateRewardDialog (word);
		}

		void playSucSound()
		{
			AppMain.Inst.SoundMgr.PlayEffectById (46);
		}

		void setQte(QteScoreMgr mgr)
		{
			comboText.text = mgr.maxCombo.ToString ();
			goodText.text = mgr.goodCount.ToString ();
			perfectText.text = mgr.perfectCount.ToString ();
			missText.text = mgr.missCount.ToString ();
			if (mgr.AllCombo) {
				fullComboImg.visible = true;
			} else {
				fullComboImg.visible = false;
			}
			int level = mgr.GetLevel ();
			UnityEngine.Debug.Log ("Level  " + level);
			levelLoader.url = "Image/QteLevel/jiesuan_" + level;
			scoreText.text = mgr.curScore.ToString ();

			int hard = BuyuManager.Inst.hard;
			// The best score is kept per fishing track, taken from fishingBgmId at the hard index.
			// A missing handbook entry counts as a best of 0.
			HandBookData data = GlobalData.Player.HomeData.GetFishHandBookById (fishdata.Temp.fishingBgmId [hard]);
			int maxscore = 0;
			if (data == null) {
				maxscore = 0;
			} else {
				maxscore = data.maxScore;
			}
			// A tie counts as a new record, so scoring exactly the old best still shows
			// newScoreText.
			if (mgr.curScore >= maxscore) {
				newScoreText.visible = true;
				maxScoreText.text = mgr.curScore.ToString ();
			} else {
				newScoreText.visible = false;
				maxScoreText.text = maxscore.ToString ();

			}
		}

		void setFish()
		{
			fishNameLoader.url = "Image/FishName/" + fishdata.Temp.icon;
			int hard = BuyuManager.Inst.hard;
			levelCon.selectedIndex = hard;
			levelText.text = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get (fishdata.Temp.fishingBgmId [hard]).fishingLevel.ToString ();
		}

		//战斗失败
		public void ShowByFailed(QteScoreMgr mgr, int progress,FishData data)
		{
			AppMain.Inst.SoundMgr.PlayEffectById (34);
			fishdata = data;
			c1.selectedIndex = 1;
			setFailedText();
			setQte (mgr);
			contentPane.GetTransition ("t2").Play ();
			Show();
		}

		void setMoney()
		{
			// The step makes the count-up take about 60 updates. For example, 150 gold gives a
			// step of 2, so 0, 2, …, 148 are shown, then 150. Anything under 120 gold steps by 1.
			goldDiff = Math.Max (1, goldNum / 60);
			curGold = 0;

			AppMain.Inst.SoundMgr.PlayEffectById (43);
			Timers.inst.AddUpdate(updateGold);
		}

		int curGold, goldDiff, goldNum;
		void updateGold(object o = null)
		{
			// The final tick shows the exact total, adds the gold to the player once, and removes
			// this update handler.
			if (curGold >= goldNum)
			{
				goldText.text = goldNum + "";
				GlobalData.Player.AddMoney (goldNum);
				Timers.inst.Remove(updateGold);
				return;
			}
			goldText.text = curGold + "";
			curGold += goldDiff;
		}

		void setFailedText()
		{

			int[] failedWordIdArray = AppMain.Inst.ConfigMgr.GameConfig.Get (1).fishingFailWord;
			// A failure line is picked at random from the word ids listed in GameConfig entry 1.
			int id = failedWordIdArray [RandomUtil.Random (0, failedWordIdArray.Length)];
			failedText.text = AppMain.Inst.ConfigMgr.CNConfig.Get (id).word;
		}

		void clickShareBtn()
		{
			AppMain.Inst.ViewMgr.GetView<SharePanel> ("Share").showByData (qtemgr, shareFishData);
		}

		void onClickRestart()
		{
			UIUtils.StopBuyu(this);
		}
	}
}

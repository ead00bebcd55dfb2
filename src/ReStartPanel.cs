/*
 * A restart dialog for the fishing game. Restart stops the music, saves the current fish id and
 * disposes BuyuManager. It then resets the time scale, switches c1 to page 1 and disposes the
 * Setting view. Two seconds later it re-inits BuyuManager with the saved fish, shows BuyuPanel and
 * closes itself. The return button just closes.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Game
{
	public class ReStartPanel : BasePanel
	{
		NormalBtn restartBtn;
		NormalBtn returnBtn;
		Controller c1;
		int fishId;

		public ReStartPanel()
		{
			PanelName = typeof(ReStartPanel).Name;
			pkgName = "ReStartPanel";
			objName = "ReStartPanel";

			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			restartBtn = contentPane.GetChild("restartBtn").asCom as NormalBtn;
			returnBtn = contentPane.GetChild("returnBtn").asCom as NormalBtn;
			restartBtn.onClick.Add(onClickRestart);
			returnBtn.onClick.Add(onReturnBtn);
			c1 = contentPane.GetController("c1");
		}

		void onClickRestart()
		{
			AppMain.Inst.SoundMgr.StopBackGround();
			// FishId is read before BuyuManager.Dispose, and restartGame writes it back before
			// calling Init.
			fishId = BuyuManager.Inst.FishId;
			BuyuManager.Inst.Dispose();
			Time.timeScale = 1f;
			c1.selectedIndex = 1;
			AppMain.Inst.ViewMgr.GetView<SettingPanel>("Setting").Dispose();
			// A repeat count of 1 makes restartGame fire once.
			Timers.inst.Add(2f, 1, restartGame);
		}

		void restartGame(object o = null)
		{
			Debug.Log("restartGame");
			// The fish is restored first so Init starts the same fish again.
			BuyuManager.Inst.FishId = fishId;
			BuyuManager.Inst.Init();
			AppMain.Inst.ViewMgr.GetView<BuyuPanel>(typeof(BuyuPanel).Name).Show();
			Dispose();
		}

		void onReturnBtn()
		{
			Dispose();
		}
	}
}

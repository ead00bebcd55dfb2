/*
 * Shows a menu bar above other panels, with sorting order 2000, and holds settings and pause
 * buttons. Settings opens MainSettingPanel and pause opens the panel registered as Setting.
 * ChangePage selects a page of controller c1, and MainScene sets it to 0 on every show.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Game
{
	public class MenuPanel : BasePanel
	{
		Controller c1;
		GButton settingBtn, pauseBtn;

		public MenuPanel()
		{
			PanelName = "MenuPanel";
			pkgName = "Menu";
			objName = "MenuPanel";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			settingBtn = contentPane.GetChild ("settingBtn").asButton;
			pauseBtn = contentPane.GetChild ("pauseBtn").asButton;
			// A centred pivot makes scaling and rotation of the pane act around its middle.
			contentPane.pivot = new UnityEngine.Vector2 (0.5f, 0.5f);
			settingBtn.onClick.Add (clickSettingBtn);
			pauseBtn.onClick.Add (clickPauseBtn);
			sortingOrder = 2000;

			c1 = contentPane.GetController ("c1");
		}

		protected override void setItemExtension()
		{
			base.setItemExtension();
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "MoneyCom"), typeof(MoneyCom));
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "TimeCom"), typeof(TimeCom));
		}

		void clickSettingBtn()
		{
			AppMain.Inst.ViewMgr.GetView<MainSettingPanel> ("MainSettingPanel").Show ();
		}

		void clickPauseBtn()
		{
			AppMain.Inst.ViewMgr.GetView<SettingPanel> ("Setting").Show ();
		}

		public void ChangePage(int i)
		{
			// c1 is assigned in OnInit, so this needs the panel initialised first.
			c1.selectedIndex = i;

		}
	}
}

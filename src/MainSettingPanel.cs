/*
 * Shows a full-screen list of settings buttons. setItemExtension maps SettingBtn to
 * MainSettingItem so the renderer's cast holds. Each show sets the row count to
 * SettingConfig.Count, and hiding also disposes the panel.
 */
using FairyGUI;

namespace Game
{
	public class MainSettingPanel : BasePanel
	{
		GButton backBtn;
		GList btnList;

		public MainSettingPanel()
		{
			PanelName = "MainSettingPanel";
			pkgName = "MainSetting";
			objName = "MainSettingPanel";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			contentPane.MakeFullScreen ();
			backBtn = contentPane.GetChild ("backBtn").asButton;
			btnList = contentPane.GetChild ("n0").asList;
			backBtn.onClick.Add (Hide);
			btnList.itemRenderer = renderBtnList;
		}

		protected override void setItemExtension()
		{
			base.setItemExtension();
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "SettingBtn"), typeof(MainSettingItem));
		}

		protected override void DoShowAnimation()
		{
			UIUtils.ShowPanelAnim(this);
			base.DoShowAnimation();
		}

		protected override void DoHideAnimation()
		{
			UIUtils.HidePanelAnim(this);		
		}


		protected override void OnShown()
		{
			base.OnShown();
			// Rows are rebuilt on every show, so changes to the config count appear the next time
			// the panel opens.
			btnList.numItems = AppMain.Inst.ConfigMgr.SettingConfig.Count;
			UIUtils.ShowOverScreenPanelAllHide ();
		}

		void renderBtnList(int index, GObject obj)
		{
			MainSettingItem item = (MainSettingItem)obj;
			// Rows map to config ids starting at 1: row 0 reads entry 1, and the last row reads
			// entry Count.
			item.SetData(index + 1);
		}

		protected override void OnHide()
		{
			base.OnHide();
			// Disposing on hide means the next GetView and Show presumably rebuild the panel.
			base.Dispose ();
			UIUtils.HideOverScreenPanel ();
		}
			
	}
}

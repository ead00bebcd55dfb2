/*
 * Acts as a settings list button. SetData loads a SettingConfig entry and shows its name and icon.
 * A click dispatches on the entry's func field, so SetData must run first. Func 1 asks for
 * confirmation and then starts guide text type 1. Funcs 3, 4 and 8 open panels, and any other
 * value does nothing.
 */
using FairyGUI;

namespace Game
{
	public class MainSettingItem : GButton
	{
		Controller c1;
		GLoader iconloader;
		GTextField nameText;
		SettingTemp temp;
		public MainSettingItem()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			c1 = GetController ("c1");
			iconloader = GetChild ("iconLoader").asLoader;
			nameText = GetChild ("nameText").asTextField;
			onClick.Add (clickItem);
		}

		public void SetData(int id)
		{
			temp = AppMain.Inst.ConfigMgr.SettingConfig.Get (id);
			nameText.text = temp.name;
			iconloader.url = "Image/Setting/" + temp.icon;
		}

		void clickItem()
		{
			switch (temp.func) {
			case 1:
				
				string msg = AppMain.Inst.ConfigMgr.CNConfig.Get (37).word;
				// guideEnter runs on confirm, and both nulls leave the other dialog actions empty.
				ShowMsgDialog.CreateMsgDialog (msg, guideEnter,null,null);
				break;
			case 4:
				AppMain.Inst.ViewMgr.GetView<DealyPanel> ("DealyPanel").Show ();
				break;
			case 3:
				AppMain.Inst.ViewMgr.GetView<SettingPanel> ("Setting").Show ();
				break;
			case 8:
				AppMain.Inst.ViewMgr.GetView<TeamPanel>("TeamPanel").Show();
				break;
			}
		}

		void guideEnter(object o)
		{
			// The main scene is disposed before the guide text is shown, and then the settings
			// panel is disposed.
			AppMain.Inst.ViewMgr.GetView<MainScene> ("MainScene").Dispose ();
			AppMain.Inst.ViewMgr.GetView<GuideTextPanel> ("GuideTextPanel").ShowByType (1);
			AppMain.Inst.ViewMgr.GetView<MainSettingPanel> ("MainSettingPanel").Dispose ();
		}
	}
}

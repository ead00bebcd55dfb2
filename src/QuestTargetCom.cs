/*
 * A clickable quest tracker. Refresh hides it when there is no current quest; otherwise it shows
 * CNConfig word 10 and the target with colored progress. Refresh runs again on each
 * "QuestStatusChange" event, which is subscribed at construction and unsubscribed in Dispose. A
 * click opens QuestPanel.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class QuestTargetCom : GComponent
	{
		GTextField descText;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			descText = GetChild("descText").asTextField;
			onClick.Add(onClickThis);
			GEventCenter<string>.Inst.AddEventListener("QuestStatusChange", onChangeStatus);
		}

		public void Refresh()
		{
			if (GlobalData.Player.CurQuest == null) {
				visible = false;
				return;
			} 
			visible = true;
			descText.text = AppMain.Inst.ConfigMgr.CNConfig.Get(10).word + getConText();
		}

		string getConText()
		{
			int num = GlobalData.Player.CurQuest.num;
			int needNum = GlobalData.Player.CurQuest.needNum;
			string color = string.Empty;
			string res = string.Empty;
			// The text is green once num has reached needNum and red otherwise. For example, 2/5
			// is red and 5/5 is green. The returned text holds the color and "(num/needNum)" after
			// the target description.
			if (num >= needNum) {
				color = "[color=#00ff00]";
				res = AppMain.Inst.ConfigMgr.CNConfig.Get(9).word;
			} else {
				res = AppMain.Inst.ConfigMgr.CNConfig.Get(8).word;
				color = "[color=#ff0000]";
			}

			return GlobalData.Player.CurQuest.Temp.targetDesc + "  " + color + " (" + num + "/" + needNum + ")" + color;
		}

		void onChangeStatus(GEvent e)
		{
			Refresh();
		}

		public override void Dispose()
		{
			base.Dispose();
			GEventCenter<string>.Inst.RemoveEventListener("QuestStatusChange", onChangeStatus);
		}

		void onClickThis()
		{
			// The view manager looks up QuestPanel by its type name, the same name QuestPanel
			// assigns to PanelName.
			AppMain.Inst.ViewMgr.GetView<QuestPanel>(typeof(QuestPanel).Name).Show();
		}
	}
}

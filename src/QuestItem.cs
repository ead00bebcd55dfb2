/*
 * Shows one quest reward from a "type#id" string. A money reward shows the gold icon with the id
 * as the amount. Any other type looks up the item's icon in SpecialItemConfig and hides the amount
 * text.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class QuestItem : GComponent
	{
		GLoader itemIcon;
		int type;
		int id;
		GTextField goldText;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			itemIcon = GetChild("icon").asLoader;
			goldText = GetChild("goldText").asTextField;
		}

		public void SetData(string data)
		{
			string[] datas = data.Split('#');
			// Input without exactly one '#', or with an empty part such as "1#" or "1#2#3", leaves
			// the item unchanged. int.Parse still throws on non-numeric parts.
			if (datas.Length == 2 && !string.IsNullOrEmpty(datas[0]) && !string.IsNullOrEmpty(datas[1])) {
				type = int.Parse(datas[0]);
				id = int.Parse(datas[1]);
				if (type == AwardType.Money) {
					itemIcon.url = "Image/Other/Gold";
					goldText.text = id.ToString();
					goldText.visible = true;
				} else {
					itemIcon.url = "Image/HomeItem/" + AppMain.Inst.ConfigMgr.SpecialItemConfig.Get(id).icon;
					goldText.visible = false;
				}
			} 
		}
	}
}

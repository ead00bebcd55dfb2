/*
 * A difficulty button for the selection screen. SetLevel stores its level and shows it on
 * controller c2, ChangeIndex reads and sets c1's page, and a click forwards BtnLevel and CanClick
 * to SelectPanel.ClickLevelBtn.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class SelectLevelBtn : GButton
	{
		Controller c1;
		Controller c2;
		public bool Locked;
		GTextField starText;
		public int BtnLevel;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			c1 = GetController("c1");
			c2 = GetController("c2");
			starText = GetChild("n7").asTextField;
			onClick.Add(clickThis);
		}

		public void SetLevel(int lv)
		{
			BtnLevel = lv;
			// The level doubles as c2's page index, so lv must be within c2's page count.
			c2.selectedIndex = BtnLevel;
		}

		private int canClick;
		public int CanClick
		{
			get { return canClick; }
			set { canClick = value; }
		}

		public void SetStar(int num)
		{
			starText.text = num.ToString();
		}

		public int ChangeIndex
		{
			get { return c1.selectedIndex; }
			set { 
				if (c1.selectedIndex == value)
					return;
				c1.selectedIndex = value;
			}
		}

		void clickThis()
		{
			// CanClick is passed on as whatever value its owner last assigned; this class never
			// sets it.
			AppMain.Inst.ViewMgr.GetView<SelectPanel>(typeof(SelectPanel).Name).ClickLevelBtn(BtnLevel, CanClick);
		}
	}
}

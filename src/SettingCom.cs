/*
 * A GComponent subclass that adds nothing beyond the base XML construction.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class SettingCom : GComponent
	{
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
		}

		void clickSetting()
		{
		}
	}
}

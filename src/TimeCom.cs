/*
 * Looks up the "zhizhen" image and text n4 at construction. SetQuest and SetZhizhen have empty
 * bodies, so the component shows its package layout unchanged.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Game
{
	public class TimeCom : GComponent
	{
		GImage zhizhen;
		GTextField questText;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			zhizhen = GetChild("zhizhen").asImage;
			questText = GetChild("n4").asTextField;
		}

		public void SetQuest(int id)
		{
		}

		public void SetZhizhen()
		{
		}
	}
}

/*
 * A score popup for click-count QTEs. SetScore shows the number and a looping hold transition,
 * replaying the show transition first if the item was hidden. A score of zero goes to Miss
 * instead, which stops the other transitions and plays hide once. The hided flag stops Miss from
 * replaying hide.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class QteClickCountItem : GComponent
	{
		GTextField scoreText;
		Transition numTrans;
		Transition showTrans;
		Transition holdTrans;
		Transition hideTrans;
		bool hided;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			scoreText = GetChild("scoreText").asTextField;
			numTrans = GetTransition("t0");
			showTrans = GetTransition("t2");
			holdTrans = GetTransition("t1");
			hideTrans = GetTransition("t3");
		}

		public void SetScore(int s)
		{
			if (s == 0) {
				Miss();
				return;
			}
			if (!visible)
				visible = true;
			if (hideTrans.playing)
				hideTrans.Stop();
			scoreText.text = s.ToString();
			if (hided) {
				// startOver runs as the completion callback of the show transition, so the hold
				// loop starts only after show ends.
				showTrans.Play(startOver);
				hided = false;
			} else {
				startOver();
			}
			if (numTrans.playing)
				numTrans.Stop();
			// The number pulse plays only when show isn't running, so it is left out on the first
			// score after a hide.
			if (!showTrans.playing)
				numTrans.Play();
		}

		public void Miss()
		{
			if (hided)
				return;
			showTrans.Stop();
			holdTrans.Stop();
			numTrans.Stop();
			hideTrans.Play();
			hided = true;
		}

		void startOver()
		{
			// A repeat count of int.MaxValue keeps the hold transition looping until Miss stops
			// it.
			holdTrans.Play(int.MaxValue, 0.0f, null);
		}
	}
}

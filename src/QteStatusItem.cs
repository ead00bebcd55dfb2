/*
 * A judgement popup. PlayByTypeAndPos moves it to one of three fixed spots, picks the Perfect,
 * Good or Miss page of controller c1, and plays transition t0. When t0 ends, playOver hides it,
 * parks it offscreen at -300,-300 and clears UseFlag. UseFlag therefore marks the item as in use
 * from play until the animation ends. Init puts the item straight into that idle state.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class QteStatusItem : GComponent
	{
		Controller c1;
		Transition t0;
		public bool UseFlag = false;
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			c1 = GetController("c1");
			t0 = GetTransition("t0");
		}

		public void PlayPef()
		{
			visible = true;
			c1.selectedIndex = 0;
			play();
		}

		public void PlayGood()
		{
			visible = true;
			c1.selectedIndex = 1;
			play();
		}

		public void PlayMiss()
		{
			visible = true;
			c1.selectedIndex = 2;
			play();
		}
	
		public void Init()
		{
			playOver();
		}

		void playOver()
		{
			visible = false;
			UseFlag = false;
			SetPos(-300, -300);
		}

		void play()
		{
			// Stopping first makes t0 restart from the beginning when a new judgement arrives
			// mid-animation.
			if (t0.playing)
				t0.Stop();
			t0.Play(playOver);
		}

		public void SetPos(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public void PlayByTypeAndPos(int type, int pos)
		{
			// A pos outside 1–3 leaves the item where it already is.
			switch (pos) {
			case 1:
				SetPos(550, 300);
				break;
			case 2:
				SetPos(550, 555);
				break;
			case 3:
				SetPos(550, 435);
				break;
			}
			switch (type) {
			case QteScoreMgr.Good:
				PlayGood();
				break;
			case QteScoreMgr.Perfect:
				PlayPef();
				break;
			case QteScoreMgr.Miss:
				PlayMiss();
				break;
			}
			UseFlag = true;
		}
	}
}

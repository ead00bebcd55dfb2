/*
 * Shows the player's money with a counting animation. On each "UpdateMoney" event, refreshMoney
 * works out the change and shows it as a signed label with the add or remove transition. A
 * repeating timer then steps the shown number from the old value to the new one. curNum holds the
 * target value, and changeCur and changeStep hold the count in progress. The listener is added at
 * construction and removed in Dispose.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class MoneyCom : GComponent
	{
		GTextField numText;
		GComponent addBtn;
		GTextField changeText;
		int curNum;
		Transition addT;
		Transition removeT;
		int changeCur;
		int changeStep;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			numText = GetChild("numText").asTextField;
			addBtn = GetChild("Btn_add").asCom;
			changeText = GetChild("n5").asTextField;
			addT = GetTransition("add");
			removeT = GetTransition("remove");
			addBtn.onClick.Add(clickAddBtn);
			numText.text = GlobalData.Player.Money.ToString();
			curNum = GlobalData.Player.Money;
			addListener();
		}

		void addListener()
		{
            GEventCenter<string>.Inst.AddEventListener("UpdateMoney", onUpdateMoney);
		}

		public override void Dispose()
		{
			base.Dispose();
			GEventCenter<string>.Inst.RemoveEventListener("UpdateMoney", onUpdateMoney);
		}

		void clickAddBtn()
		{
		}

		void onUpdateMoney(GEvent e)
		{
			refreshMoney();
		}

		void refreshMoney()
		{
			// If the money has not changed, the method returns before any sound, label or timer.
			int dis = GlobalData.Player.Money - curNum;
			if (curNum == GlobalData.Player.Money) {
				return;
			}
			// The sound effect is skipped while the player status is Fishing.
			if (GlobalData.Player.PStatus != PlayerStatus.Fishing) {
				AppMain.Inst.SoundMgr.PlayEffectById(14);
			}
			changeCur = curNum;
			// The step is a thirtieth of the change, so the count takes about 30 ticks. For
			// example, dis = 90 gives a step of 3. dis = 10 gives 0, which is raised to 1 below,
			// so it takes 10 ticks. Integer division truncates toward zero, so -10 also gives 0,
			// which is lowered to -1.
			changeStep = dis / 30;
			if (dis > 0) {
				changeText.text = "+" + dis;
				changeStep = Mathf.Max(changeStep, 1);
				addT.Play();
			} else {
				changeText.text = dis.ToString();
				changeStep = Mathf.Min(changeStep, -1);
				removeT.Play();
			}
			// curNum is set to the target before the timer starts, because changeMoneyText counts
			// toward it.
			curNum = GlobalData.Player.Money;
			// A repeat count of 0 keeps the callback firing about every 0.033 s until
			// changeMoneyText removes it.
			Timers.inst.Add(0.033f, 0, changeMoneyText);
		}

		void changeMoneyText(object o = null)
		{
			changeCur += changeStep;
			// The count snaps to the target once it is within one step, so a step that doesn't
			// divide the distance can't overshoot. For example, from 0 to 100 with step 3, the
			// value reaches 99, the gap is 1 ≤ 3, and it jumps to 100.
			if (Mathf.Abs(changeCur - curNum) <= Mathf.Abs(changeStep)) {
				changeCur = curNum;
				Timers.inst.Remove(changeMoneyText);
			}
			numText.text = changeCur.ToString();
		}
	}
}

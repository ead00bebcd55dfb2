/*
 * One fish/song entry in the selection list. SetData binds a FishTemp and its first BGM.
 * ChangeLevel switches to the BGM for a difficulty index and fills in the stars, quest marker and
 * best-score record. Refresh applies the selected or unselected look: the selected item gets a
 * beat-synced shake and plain colors, any other item gets a darkened color filter, and the lock
 * and price state are set as well. A paid fish the player owns but has not seen unlocked plays an
 * unlock effect once and is added to UnLockMusicList.
 */
using UnityEngine;
using FairyGUI;
using System;
using System.Globalization;

namespace Game
{
	public class SelectItem : GComponent
	{
		GList starList;
		GTextField moneyText;
		GTextField songNameText;
		GTextField scoreText;
		GLoader scoreLevelLoader;
		GLoader fullComboLoader;
		ColorFilter cf;
		GTextField priceText;
		FishTemp fishTemp;
		FishingBgmTemp bgmTemp;
		GLoader fishLoader;
		HandBookData handdata;
		GComponent unlockEffect;
		Controller c1;
		GButton buyBtn;
		Transition shakeT;
		GImage newImg;
		GImage questImg;
		GImage questBgImg;
		GImage n35;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			unlockEffect = GetChild("unlockEffect").asCom;
			starList = GetChild("starList").asList;
			moneyText = GetChild("moneyText").asTextField;
			songNameText = GetChild("songNameText").asTextField;
			scoreText = GetChild("scoreText").asTextField;
			scoreLevelLoader = GetChild("scoreLevelLoader").asLoader;
			fullComboLoader = GetChild("fullComboLoader").asLoader;
			fishLoader = GetChild("n7").asLoader;
			questImg = GetChild("n32").asImage;
			questBgImg = GetChild("n37").asImage;
			n35 = GetChild("n35").asImage;
			c1 = GetController("c1");
			buyBtn = GetChild("buy").asButton;
			buyBtn.onClick.Add(buyFish);
			shakeT = GetTransition("t1");
			priceText = GetChild("priceText").asTextField;
			newImg = GetChild("n23").asImage;
			starList.itemRenderer = renderStarList;
			blendMode = BlendMode.Normal;
			// One ColorFilter is kept and reset on every Refresh, then reassigned to filter.
			cf = new ColorFilter();
			fairyBatching = true;
		}

		void renderStarList(int index, GObject obj)
		{
			StarItem item = (StarItem)obj;
			// Each star gets its index and the BGM's fishingLevel. The star count is
			// (fishingLevel+1)/2, so level 5 gives 3 stars and level 4 gives 2.
			item.SetData(index, bgmTemp.fishingLevel);
		}

		public void SetData(FishTemp temp)
		{
			fishTemp = temp;
			// Uses fishingBgmId[0], the first difficulty, so fishingBgmId must not be empty.
			bgmTemp = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(temp.fishingBgmId[0]);
			songNameText.text = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(temp.fishingBgmId[0]).musicName;
			starList.numItems = (bgmTemp.fishingLevel + 1) / 2;
			fishLoader.url = "Image/FishHead/" + fishTemp.icon;
		}

		void setQuest(int hard)
		{
			bool show = false;
			if (GlobalData.Player.CurQuest != null && GlobalData.Player.CurQuest.Temp.fish == fishTemp.id) {
				// A quest for this fish with difficulty 1 shows the marker at every difficulty
				// index; any other quest difficulty shows it only at index 2.
				if (GlobalData.Player.CurQuest.Temp.difficulty == 1) {
					show = true;
				} else {
					if (hard == 2) {
						show = true;
					}
				}
			}
			questImg.visible = show;
			questBgImg.visible = show;
		}

		void setHistoryData(int hard)
		{
			setQuest(hard);
			// A locked paid fish skips the record lookup, so c1 keeps whatever page was last set.
			if (fishTemp.openNeed != 0 && !GlobalData.Player.FishList.Contains(fishTemp.id)) {
				return;
			}
			handdata = GlobalData.Player.HomeData.GetFishHandBookById(fishTemp.fishingBgmId[hard]);
			// No handbook entry, or a max score of zero, selects page 2. Otherwise page 0 shows
			// the score, the full-combo icon and the "jiesuan_" + level image.
			if (handdata == null || handdata.maxScore == 0) {
				c1.selectedIndex = 2;
			} else {
				c1.selectedIndex = 0;
				scoreText.text = handdata.maxScore.ToString();
				fullComboLoader.visible = handdata.isFullCombo;
				scoreLevelLoader.url = "Image/QteLevel/jiesuan_" + handdata.level;
			}
		}

		public void PlayShake()
		{
			if (shakeT.playing) {
				shakeT.Stop();
			}
			// A repeat count of int.MaxValue keeps the shake looping until it is stopped.
			shakeT.Play(int.MaxValue, 0f, null);
		}

		public void Refresh(int levelIndex, bool iscur)
		{
			if (iscur) {
				shakeT.Play(int.MaxValue, 0f, null);
				// musicBPM is parsed with the invariant culture, so "128.5" reads the same in any
				// locale; an unparsable value throws. The shake speed scales by bpm/120, so 90 BPM
				// plays at 0.75x.
				float bpm = float.Parse(bgmTemp.musicBPM, CultureInfo.InvariantCulture);
				shakeT.timeScale = bpm / 120f;
				cf.Reset();
				// Zero adjustments after Reset leave the selected item at its plain colors.
				cf.AdjustBrightness(0f);
				cf.AdjustContrast(0f);
				cf.AdjustSaturation(0);
				if (!GlobalData.Player.UnLockMusicList.Contains(fishTemp.id) && fishTemp.openNeed != 0 && GlobalData.Player.FishList.Contains(fishTemp.id)) {
					playUnLockEffect();
					// Recording the id here means the unlock effect plays only once per fish.
					GlobalData.Player.UnLockMusicList.Add(fishTemp.id);
				}
			} else {
				if (shakeT.playing) {
					shakeT.Stop();
				}
				cf.Reset();
				cf.AdjustBrightness(-0.48f);
				cf.AdjustContrast(-0.39f);
				cf.AdjustSaturation(0.08f);
			}
			filter = cf;
			// A levelIndex past the money array leaves the previous money text.
			if (levelIndex < fishTemp.money.Length) {
				moneyText.text = fishTemp.money[levelIndex].ToString();
			}

			// Both this and setHistoryData set c1, and whichever runs last decides the page. For
			// example, a Refresh after ChangeLevel turns an owned fish's no-record page 2 back to
			// page 0.
			if (fishTemp.openNeed != 0 && !GlobalData.Player.FishList.Contains(fishTemp.id)) {
				c1.selectedIndex = 1;
				priceText.text = fishTemp.openNeed.ToString();
			} else {
				c1.selectedIndex = 0;
			}
		}

		public void ChangeLevel(int levelindex)
		{
			// An index past fishingBgmId is ignored, and bgmTemp, the stars and the record stay as
			// they were.
			if (levelindex >= fishTemp.fishingBgmId.Length) {
				return;
			}
			bgmTemp = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(fishTemp.fishingBgmId[levelindex]);
			starList.numItems = (bgmTemp.fishingLevel + 1) / 2;
			setHistoryData(levelindex);
		}

		void buyFish()
		{
			UIUtils.BuyFish(fishTemp.id, fishTemp.openNeed);
		}

		void playUnLockEffect()
		{
			unlockEffect.visible = true;
			unlockEffect.GetTransition("t0").Play(unlockEffectOver);
		}

		void unlockEffectOver()
		{
			unlockEffect.visible = false;
		}
	}
}

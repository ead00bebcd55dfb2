/*
 * Lets the player pick a fish song from a looping virtual list, choose one of its levels and a
 * speed step, preview its music, and then either buy the fish or start playing with it. The list's
 * scroll callbacks drive the panel. Scrolling stops the preview and rescales the items. When a
 * scroll ends, SetCur reads the item two places after the first visible one and restores that
 * fish's stored level and speed from the two static dictionaries. It then starts the preview,
 * which OnUpdate keeps looping inside the preview range. Because the dictionaries are static,
 * choices made here outlive the panel instance. StarItem fills one star of a rating display.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Game
{
    public class SelectPanel : BasePanel
    {
        private GList songList;
        public static Dictionary<int, int> MusicSpeedDic = new Dictionary<int, int>(); // 鱼对应的gear速度
        public static Dictionary<int, int> MusicLevelDic = new Dictionary<int, int>(); // 鱼对应的关卡

        private List<int> fishIdList;
        /// <summary>
        /// Preview start and end in seconds, converted by SetCur from the config's millisecond
        /// values; OnUpdate compares the play time with the end value.
        /// </summary>
        private float[] musicRange;
        /// <summary>
        /// True only between PlayMusic and stopMusic; OnUpdate loops the preview only while it is
        /// set, and SetCur skips restarting when the same music is already playing.
        /// </summary>
        private bool isPlaying;
        private int musicID;
        private GButton nextSongBtn;
        private GButton preSongBtn;
        /// <summary>
        /// Three buttons whose array index equals the level each one stands for, as set by SetLevel
        /// in OnInit.
        /// </summary>
        private SelectLevelBtn[] levelBtns;
        private GButton changeSpeedBtn;
        private Controller speedCon;
        private NormalBtn goBtn;
        /// <summary>
        /// Song index for the current fish; ChangeLevel keeps it equal to the fish's MusicLevelDic
        /// entry, and it picks the song from fishingBgmId that is previewed and passed on when play
        /// starts.
        /// </summary>
        private int levelIndex;
        private int speedIndex;
        private GComponent scrollBar;
        private GGraph scrollGrip;
        private FishTemp curFishTemp;
        private GLoader nameLoader;
        private int[] levelTextIndex = new int[] { 308, 309, 314 };
        private Controller levelCon;
        private Controller buyCon;
        private Transition shakeT;
        private Transition speedT;
        /// <summary>
        /// Set while the list scrolls; clickGo ignores presses during that time so they cannot act
        /// on a fish that is about to change.
        /// </summary>
        private bool IsScroll;

        public SelectPanel() : base()
        {
            PanelName = "SelectPanel";
            pkgName = "SelectPanel";
            objName = "SelectPanel";
            CreateUI();
        }

        protected override void OnInit()
        {
            base.OnInit();

            this.contentPane.MakeFullScreen();
            songList = this.contentPane.GetChild("n0").asList;
            songList.itemRenderer = renderSongList;
            // The list is virtual and looping, so numChildren counts only the recycled visible
            // items and indexes wrap; selection is therefore read from child positions, not from
            // list indexes.
            songList.SetVirtualAndLoop();
            // Clicking an item does not scroll it; the selection changes only through scrolling
            // and the song buttons.
            this.songList.scrollItemToViewOnClick = false;
            this.songList.scrollPane.onScroll.Add(scrollEffect);
            this.songList.scrollPane.onScrollEnd.Add(scrollend);
            // buildFishList sets numItems, which renders items, so itemRenderer has to be assigned
            // before it.
            buildFishList();
            this.scrollBar = this.contentPane.GetChild("scrollBar").asCom;
            this.scrollGrip = this.scrollBar.GetChild("grip").asGraph;
            var closeBtn = this.contentPane.GetChild("closeBtn").asCom;
            closeBtn.onClick.Add(clickClose);

            levelCon = this.contentPane.GetController("c1");
            nextSongBtn = this.contentPane.GetChild("nextSongBtn").asButton;
            preSongBtn = this.contentPane.GetChild("preSongBtn").asButton;
            speedCon = this.contentPane.GetController("c3");
            nextSongBtn.onClick.Add(clickNextSong);
            preSongBtn.onClick.Add(clickPreSong);
            buyCon = this.contentPane.GetController("c2");
            shakeT = this.contentPane.GetTransition("t1");
            // The shake runs only when SetCur starts it.
            shakeT.autoPlay = false;
            levelBtns = new SelectLevelBtn[3];
            for (var i = 0; i < 3; i++)
            {
                // The cast relies on the SelectLevelBtn extension registered in setItemExtension.
                levelBtns[i] = this.contentPane.GetChild("level" + i).asButton as SelectLevelBtn;
                levelBtns[i].SetLevel(i);
            }

            speedT = this.contentPane.GetTransition("t2");
            changeSpeedBtn = this.contentPane.GetChild("n38").asButton;
            changeSpeedBtn.onClick.Add(clickNextSpeed);
            goBtn = this.contentPane.GetChild("goBtn").asCom as NormalBtn;
            nameLoader = this.contentPane.GetChild("name").asLoader;
            goBtn.onClick.Add(clickGo);
            // SetCur comes last because it uses the level buttons, controllers, transitions and
            // name loader fetched above; ChangeLevel(0) then moves the fish SetCur picked to its
            // first song, unless that fish is locked.
            SetCur();
            ChangeLevel(0);
        }

        protected override void DoShowAnimation()
        {
            UIUtils.ShowPanelAnim(this);
            base.DoShowAnimation();
        }

        protected override void DoHideAnimation()
        {
            UIUtils.HidePanelAnim(this);
        }

        protected override void OnShown()
        {
            base.OnShown();
            UIUtils.ShowOverScreenPanel();
            // Jumps without animation to the second-to-last item; the one-shot timer below then
            // animates one step further, so the list is seen sliding into place.
            songList.ScrollToView(fishIdList.Count - 2, false);
            Timers.inst.Add(0.1f, 1, showEffect, null);// 附加动画

        }
        void showEffect(object o = null)
        {
            songList.ScrollToView(fishIdList.Count - 1, true);// 附加动画
        }
        protected override void OnHide()
        {
            base.OnHide();
            base.Dispose();
            UIUtils.HideOverScreenPanel();
        }

        protected override void setItemExtension()
        {
            base.setItemExtension();
            // Registers these classes so FairyGUI builds the package items as them; the casts in
            // OnInit, the renderer and RefreshItems depend on it.
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "SelectItem"), typeof(SelectItem));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "star"), typeof(StarItem));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "Button_easy"), typeof(SelectLevelBtn));
        }

        /// <summary>
        /// Called by the virtual list for each index it shows, so a recycled item is filled again
        /// from the fish at that list index.
        /// </summary>
        private void renderSongList(int index, GObject obj)
        {
            SelectItem item = (SelectItem)obj;
            item.SetData(AppMain.Inst.ConfigMgr.FishConfig.Get(fishIdList[index]));
        }

        /// <summary>
        /// Builds the sorted list of fish ids and gives each fish a default speed step and level
        /// the first time it is seen; existing entries in the static dictionaries are kept.
        /// </summary>
        private void buildFishList()
        {
            int[] speedList = AppMain.Inst.ConfigMgr.GameConfig.Get(1).speed;
            fishIdList = new List<int>();
            var keys = AppMain.Inst.ConfigMgr.FishConfig.Keys();
            foreach (var id in keys)
            {
                fishIdList.Add(id);
                if (!MusicSpeedDic.ContainsKey(id))
                {
                    // The default step is the speed entry, from index 1 on, whose value is nearest
                    // the BPM of the fish's first song. Example: speeds {_, 90, 110, 130, 150}
                    // with BPM 128 give distances 38, 18, 2, 22, so step 3 is stored. Ties keep
                    // the lower index because the test is strict, and step 1 stays if no entry is
                    // within 99.
                    FishingBgmTemp fbt = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(AppMain.Inst.ConfigMgr.FishConfig.Get(id).fishingBgmId[0]);
                    // musicBPM is text; parsing with the invariant culture keeps a decimal point
                    // valid under comma locales, and the cast drops the fraction, so "127.9" gives
                    // 127.
                    int bpm = (int)float.Parse(fbt.musicBPM, CultureInfo.InvariantCulture);
                    int min = 100;
                    int minIndex = 1;
                    for (var x = 1; x < speedList.Length; x++)
                    {
                        int dis = Mathf.Abs(bpm - speedList[x]);
                        if (dis < min)
                        {
                            minIndex = x;
                            min = dis;
                        }
                    }
                    MusicSpeedDic.Add(id, minIndex);
                }
                if (!MusicLevelDic.ContainsKey(id))
                {
                    MusicLevelDic.Add(id, 0);
                }
            }
            // Id 1000 still receives dictionary entries above, but it is left out of the list the
            // player scrolls.
            fishIdList.Remove(1000);
            fishIdList.Sort();
            songList.numItems = fishIdList.Count;
        }

        /// <summary>
        /// Any scroll movement stops the preview. Each visible item is scaled by its distance from
        /// a fixed offset in the view, measured in steps of 150 units: distance 0 gives 0.85, and
        /// two steps away gives (100 - 10) / 100 * 0.85 = 0.765.
        /// </summary>
        private void scrollEffect()
        {
            IsScroll = true;
            stopMusic();
            var count = songList.numChildren;
            for (int i = 0; i < count; i++)
            {
                var item = songList.GetChildAt(i);
                var dis = (item.x - songList.scrollPane.posX - 735) / 150;
                var scale = (100 - Mathf.Abs(dis) * 5) / 100 * 0.85f;
                item.SetScale(scale, scale);
            }
        }

        private void scrollend()
        {
            IsScroll = false;
            SetCur();
        }

        /// <summary>
        /// A fish is locked when its openNeed is non-zero and the player does not own it; an
        /// openNeed of 0 never locks.
        /// </summary>
        private bool isLock()
        {
            if (curFishTemp.openNeed != 0 && !GlobalData.Player.FishList.Contains(curFishTemp.id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The selected fish is the item two places after the first one in view, wrapped by the
        /// item count: with 10 fish and item 9 first in view, the index is (9 + 2) % 10 = 1.
        /// </summary>
        public void SetCur()
        {
            var index = (songList.GetFirstChildInView() + 2) %  songList.numItems;
            curFishTemp = AppMain.Inst.ConfigMgr.FishConfig.Get(fishIdList[index]);
            setLevelStatus();
            // Re-applies the fish's stored level; through ClickLevelBtn and ChangeLevel this also
            // sets levelIndex, which the song lookup below needs.
            ClickLevelBtn(MusicLevelDic[curFishTemp.id]);
            FishTemp ft = AppMain.Inst.ConfigMgr.FishConfig.Get(fishIdList[index]);
            // Uses levelIndex as ChangeLevel just set it; on a locked fish it is the fish's stored
            // level.
            FishingBgmTemp fbt = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(ft.fishingBgmId[levelIndex]);
            // When the same music is already playing, a scroll that ends on the same fish does not
            // restart the preview; the name, speed, items and shake are then left as they are.
            if (musicID == fbt.musicID && isPlaying)
            {
                return;
            }
            // previewMusic holds milliseconds, so {30000, 45000} becomes a range of 30 to 45
            // seconds.
            musicRange = new float[] { fbt.previewMusic[0] / 1000f, fbt.previewMusic[1] / 1000f };
            musicID = fbt.musicID;
            nameLoader.url = "Image/FishName/" + curFishTemp.icon;

            // Restores the fish's stored speed step; changeSpeed also writes it to
            // GameConst.GameSpeedIndex.
            changeSpeed(MusicSpeedDic[curFishTemp.id]);
            RefreshItems();
            PlayMusic();
            setScrollBar();
            // Stops any running shake before retiming it for this fish and playing it five times.
            shakeT.Stop();
            UIUtils.ChangeTransSpeed(shakeT, curFishTemp.id);
            shakeT.Play(5, 0, playShakeOver);
        }


        /// <summary>
        /// Places the grip in proportion to the selected fish's position. With 10 fish and item 9
        /// first in view, curIndex 11 wraps to 1, and the grip sits at 1/10 of the track's free
        /// width.
        /// </summary>
        private void setScrollBar()
        {
            var count = fishIdList.Count;
            var curIndex = songList.GetFirstChildInView() + 2;

            if (curIndex >= count)
            {
                curIndex -= count;
            }
            scrollGrip.x = curIndex / (float)count * (scrollBar.width - scrollGrip.width);
        }

        /// <summary>
        /// Clears cacheBgVol together with stopping the music; PlayMusic sets it back to BgVol
        /// before it plays again.
        /// </summary>
        private void stopMusic()
        {
            isPlaying = false;
            AppMain.Inst.SoundMgr.cacheBgVol = 0f;
            AppMain.Inst.SoundMgr.StopBackGround();
        }
        /// <summary>
        /// Starts the selected music at the preview start and shakes child 2, the same child
        /// RefreshItems marks as current. Both SetCur and OnUpdate call it, the latter to loop the
        /// preview.
        /// </summary>
        private void PlayMusic()
        {
            AppMain.Inst.SoundMgr.cacheBgVol = AppMain.Inst.SoundMgr.BgVol;
            AppMain.Inst.SoundMgr.PlayBackGroundById(musicID, true, false);

            AppMain.Inst.SoundMgr.SetBgPlayTime(musicRange[0]);
            SelectItem item = (SelectItem)songList.GetChildAt(2);
            item.PlayShake();
            isPlaying = true;
        }

        /// <summary>
        /// Loops the preview: once the play time reaches the end of musicRange, PlayMusic seeks
        /// back to its start. Nothing happens while the music is stopped, for example during a
        /// scroll.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!isPlaying)
            {
                return;
            }
            if (AppMain.Inst.SoundMgr.GetBGPlayTime() >= musicRange[1])
            {
                PlayMusic();
            }

        }

        /// <summary>
        /// Stops the background music as well, so the preview does not keep playing after the panel
        /// is gone.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            AppMain.Inst.SoundMgr.StopBackGround();
        }

        #region UI事件

        /// <summary>
        /// Hides the panel and starts background music id 8 in place of the preview.
        /// </summary>
        private void clickClose()
        {
            Hide();
            AppMain.Inst.SoundMgr.PlayBackGroundById(8, true, false);
        }

        /// <summary>
        /// Steps to the next speed; changeSpeed wraps 4 back to 1.
        /// </summary>
        private void clickNextSpeed()
        {
            changeSpeed(speedIndex + 1);
        }

        /// <summary>
        /// Wraps past either end of the fish's song list: -1 becomes the last song, count becomes
        /// 0. A locked fish keeps its stored level.
        /// </summary>
        public void ChangeLevel(int num)
        {
            if (isLock())
            {
                levelIndex = MusicLevelDic[curFishTemp.id];
                levelCon.selectedIndex = levelIndex;
                return;
            }
            var count = curFishTemp.fishingBgmId.Length;
            if (num < 0)
            {
                num = count - 1;
            }
            if (num >= count)
            {
                num = 0;
            }
            // The choice is stored per fish, so SetCur restores it when this fish is selected
            // again.
            MusicLevelDic[curFishTemp.id] = num;
            levelCon.selectedIndex = num;
            levelIndex = num;
            RefreshItems();
        }

        /// <summary>
        /// Keeps the step in 1..4, wrapping 0 to 4 and 5 to 1. It stores the step per fish and in
        /// GameConst.GameSpeedIndex and shows controller page step - 1. The speed transition's
        /// timeScale follows the current song's BPM, not the step: 150 BPM plays it at 150 / 120 =
        /// 1.25. levelIndex must already point at the right song.
        /// </summary>
        private void changeSpeed(int num)
        {
            if (num < 1)
            {
                num = 4;
            }
            if (num > 4)
            {
                num = 1;
            }
            FishingBgmTemp fbt = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(curFishTemp.fishingBgmId[levelIndex]);
            int bpm = (int)float.Parse(fbt.musicBPM, CultureInfo.InvariantCulture);
            speedT.timeScale = bpm / 120f;
            speedCon.selectedIndex = num - 1;
            MusicSpeedDic[curFishTemp.id] = num;
            GameConst.GameSpeedIndex = num;
            speedIndex = num;

        }

        /// <summary>
        /// Ignored while scrolling. setLevelStatus sets buyCon page 0 for a free or owned fish, so
        /// a press starts play; page 1 means locked, and a press buys the fish, passing its
        /// openNeed.
        /// </summary>
        private void clickGo()
        {
            if (IsScroll)
            {
                return;
            }
            if (buyCon.selectedIndex == 0)
            {
                AppMain.Inst.SoundMgr.StopBackGround();
                goBuyu();
            }
            else
            {
                UIUtils.BuyFish(curFishTemp.id, curFishTemp.openNeed);
            }
        }

        private void goBuyu()
        {
            // Hands createBuyu to the loading panel as its callback.
            AppMain.Inst.ViewMgr.GetView<LoadingPanel>("LoadingPanel").ShowLoading(null, createBuyu);
        }

        /// <summary>
        /// Destroys this panel through the view manager and hides the main scene, then enters play
        /// with curFishTemp and levelIndex as they were selected here.
        /// </summary>
        private void createBuyu()
        {
            AppMain.Inst.ViewMgr.GetView<SelectPanel>("SelectPanel").Distroy();
            AppMain.Inst.ViewMgr.HideMainScene();
            UIUtils.EnterBuyu(curFishTemp.id, levelIndex);
        }

        #endregion

        #region UI函数

        /// <summary>
        /// Only child 2, the item SetCur treats as selected, is refreshed as current. Every visible
        /// item is switched to levelIndex, and its batching state is invalidated so the redraw
        /// picks up the change.
        /// </summary>
        public void RefreshItems()
        {
            for (var i = 0; i < songList.numChildren; i++)
            {
                SelectItem item = (SelectItem)songList.GetChildAt(i);
                item.Refresh(levelIndex, i == 2);
                item.ChangeLevel(levelIndex);
                item.InvalidateBatchingState();
            }
        }

        /// <summary>
        /// Only scrolls; the selection follows when the scroll ends and scrollend calls SetCur.
        /// </summary>
        private void clickPreSong()
        {
            songList.ScrollToView(songList.GetFirstChildInView(), true);
        }

        /// <summary>
        /// Like clickPreSong, it changes nothing itself; the target is two items past the first one
        /// in view.
        /// </summary>
        private void clickNextSong()
        {
            songList.ScrollToView(songList.GetFirstChildInView() + 2, true);
        }

        /// <summary>
        /// A canClick of 0 makes a real choice. Values 1 and 2 show the tips from CNConfig entries
        /// 39 and 45 and change nothing, and any other non-zero value just returns. Buttons whose
        /// ChangeIndex is above 1 hold a state set by setLevelStatus and are skipped; the rest show
        /// 1 for the chosen level and 0 otherwise.
        /// </summary>
        public void ClickLevelBtn(int level, int canClick = 0)
        {
            if (canClick != 0)
            {
                if (canClick == 1)
                {
                    ShowTipDialog.CreateTipDialog(AppMain.Inst.ConfigMgr.CNConfig.Get(39).word);
                }
                if (canClick == 2)
                {
                    ShowTipDialog.CreateTipDialog(AppMain.Inst.ConfigMgr.CNConfig.Get(45).word);
                }
                return;
            }
            foreach (SelectLevelBtn btn in levelBtns)
            {
                if (btn.ChangeIndex > 1)
                {
                    continue;
                }
                if (btn.BtnLevel == level)
                {
                    btn.ChangeIndex = 1;
                }
                else
                {
                    btn.ChangeIndex = 0;
                }
            }
            ChangeLevel(level);

        }

        /// <summary>
        /// Sets each level button's state for the current fish; states above 1 survive
        /// ClickLevelBtn. A locked fish puts state 2 on all three buttons and selects the buy page.
        /// Otherwise those states are cleared and the third button is decided. With more than two
        /// songs, it opens only when the handbook entry for the second song has a non-zero
        /// maxScore; otherwise it gets CanClick 1 and state 2. With two or fewer songs, it gets
        /// state 3 and CanClick 2.
        /// </summary>
        public void setLevelStatus()
        {
            if (curFishTemp.openNeed != 0 && !GlobalData.Player.FishList.Contains(curFishTemp.id))
            {
                for (var i = 0; i < 3; i++)
                {
                    levelBtns[i].ChangeIndex = 2;
                }
                buyCon.selectedIndex = 1;
                return;
            }
            buyCon.selectedIndex = 0;
            for (var i = 0; i < 3; i++)
            {
                if (levelBtns[i].ChangeIndex > 1)
                {
                    levelBtns[i].ChangeIndex = 0;
                }
            }
            var count = 2;
            if (curFishTemp.fishingBgmId.Length > 2)
            {
                count = 3;
                HandBookData handBook = GlobalData.Player.HomeData.GetFishHandBookById(curFishTemp.fishingBgmId[1]);

                if (handBook != null && handBook.maxScore != 0)
                {
                    levelBtns[2].CanClick = 0;
                }
                else
                {
                    levelBtns[2].CanClick = 1;
                    levelBtns[2].ChangeIndex = 2;
                }
            }
            else
            {
                levelBtns[2].ChangeIndex = 3;
                levelBtns[2].CanClick = 2;
            }
            // Stars are set only for the buttons that have a song, two or three of them.
            for (var i = 0; i < count; i++)
            {
                levelBtns[i].SetStar(AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(curFishTemp.fishingBgmId[i]).fishingLevel);
            }
        }
        #endregion

        /// <summary>
        /// Completion callback of the five-play shake; it only logs the time.
        /// </summary>
        private void playShakeOver()
        {
            Debug.Log("EndShake  " + Time.time);
        }
    }

    /// <summary>
    /// One star of a rating in which each star covers two points.
    /// </summary>
    public class StarItem :GComponent
    {
        Controller c1;

        public StarItem() : base()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            c1 = GetController("c1");
        }

        /// <summary>
        /// Star index i is full at 2(i + 1) points and half full at one less. For index 1, 4 or
        /// more points fill it and 3 half-fill it; below that, the controller page is left as it
        /// was.
        /// </summary>
        public void SetData(int index, int all)
        {
            var needAll = (index + 1) * 2; // 该颗星星需要满的星级

            if (all >= needAll)  // 全满
            {
                c1.selectedIndex = 0;
                return;
            }
            if (all == needAll - 1) // 半满
            {
                c1.selectedIndex = 1;
                return;
            }
        }
    }
}

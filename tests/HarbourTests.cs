/*
 * Checks the harbour's panels end to end. Each test starts a new game through Play.Harbour (the
 * intro played once, then a restart on the same save) or Play.Start, and drives it with script
 * lines such as click, wait, slide, drag, press, release and quit. It then reads the outcome back
 * from named UI objects, controller pages, GlobalData.Player, the sound manager and GameConst.
 * Expected messages come from the word table by id rather than as literal text.
 */
using System;
using System.Linq;
using FairyGUI;
using Game;
using Xunit;

namespace Tests
{
    /// <summary>Song selection, ship skins, the harbour's buttons, settings, calibration and credits.</summary>
    public class HarbourTests
    {
        static GObject Find(string name) => UIHost.Find(name);
        /// <summary>
        /// The selected page of a named component's controller, c1 unless another is given. It
        /// throws if the object is missing or is not a GComponent. Pages stand for states: on
        /// ShipSkinPanel, 0 is owned, 1 is in use and 2 is for sale, as the assertions below show.
        /// </summary>
        static int Page(string name, string controller = "c1") => ((GComponent)Find(name)).GetController(controller).selectedIndex;
        static string Word(int id) => AppMain.Inst.ConfigMgr.CNConfig.Get(id).word;
        static string FishName() => ((GLoader)Find("name")).url;
        /// <summary>
        /// Read again on each use, so it refers to the sound manager of the game running now.
        /// </summary>
        static UnityEngine.AudioSource Bg => AppMain.Inst.SoundMgr.BGAudio;
        static string BgName(int id) => AppMain.Inst.SoundMgr.GetClipById(id).name;
        /// <summary>
        /// Follows the harbour's ship graph to its wrapped object and to the skeleton asset of its
        /// ShipRoleModel, e.g. zhuti_chuan2_SkeletonData once ship 2 is in use.
        /// </summary>
        static string HarbourShip() => ((GGraph)Find("shipGraph")).nativeObject.wrapTarget
            .GetComponent<ShipRoleModel>().GetShipAnim().skeletonDataAsset.name;

        [Fact]
        public void SongSelectionBrowsesFishAndLevelsAndBuysTheShark()
        {
            var host = Play.Harbour();
            host.Run("click shipClickMask\nwait 1");
            Assert.Equal("Image/FishName/fish3", FishName()); // the first fish, Octopus
            // Eleven seconds of a preview that starts at 5 s would reach 16 s, so the range check
            // below shows the position wrapped back inside 5..15.
            host.Run("click nextSongBtn\nwait 11");
            Assert.Equal("Image/FishName/fish1", FishName()); // Tuna, its preview looping over 5..15 s
            Assert.Equal(BgName(52), Bg.clip.name);
            Assert.InRange(Bg.time, 5f, 15f);
            host.Run("click level1");
            Assert.Equal(1, Page("SelectPanel"));
            host.Run("click level2");
            Assert.Equal(Word(45), Play.Text("text"));
            Assert.Equal(1, Page("SelectPanel"));
            // > and < each move by one fish, wrapping at the ends: Shark, Tuna, Octopus, Shark.
            host.Run("wait 2");
            // Select is lazy: each click runs only when ToArray below enumerates the sequence,
            // once per element and in order. Enumerating seen a second time would click four more
            // times.
            var seen = new[] { "next", "pre", "pre", "pre" }.Select(b => { host.Run("click " + b + "SongBtn"); return FishName(); });
            Assert.Equal(new[] { "fish2", "fish1", "fish3", "fish2" }.Select(f => "Image/FishName/" + f), seen.ToArray());
            Assert.Equal((1, "600"), (Page("SelectPanel", "c2"), Find("n0/2/priceText").text));
            // goBtn then okBtn buys the Shark: the starting 1000 less 600 leaves 400, and c2
            // returns to page 0 because the fish is now owned.
            host.Run("click goBtn\nclick okBtn");
            Assert.Contains(3, GlobalData.Player.FishList);
            Assert.Equal(400, GlobalData.Player.Money);
            Assert.Equal(0, Page("SelectPanel", "c2"));
            host.Run("click closeBtn\nwait 1");
            Assert.Null(Find("SelectPanel"));
            Assert.Equal(BgName(8), Bg.clip.name);
        }

        [Fact]
        public void ShipShopBuysAndUsesShipsAndTheHarbourShowsTheCurrentOne()
        {
            var host = Play.Harbour();
            host.Run("click shipShopBtn\nwait 0.5");
            Assert.Equal(1, Page("ShipSkinPanel")); // ship 1, in use
            host.Run("click nextBtn");
            Assert.Equal(2, Page("ShipSkinPanel"));
            Assert.Equal("800", Find("n32").text);
            // Buying ship 2 for 800 leaves 1000 − 800 = 200. It puts the ship's name into message
            // 40 in place of $, makes ship 2 the one in use and changes the harbour model.
            host.Run("click n32\nclick okBtn");
            Assert.Equal(Word(40).Replace("$", "Cat Cruiser"), Play.Text("text"));
            Assert.Equal((2, 200, 1), (GlobalData.Player.ShipId, GlobalData.Player.Money, Page("ShipSkinPanel")));
            Assert.Equal("zhuti_chuan2_SkeletonData", HarbourShip());
            host.Run("click okBtn\nclick preBtn");
            Assert.Equal(0, Page("ShipSkinPanel"));
            host.Run("click n3");
            Assert.Equal((1, 1), (GlobalData.Player.ShipId, Page("ShipSkinPanel")));
            Assert.Equal("zhuti_chuan1_SkeletonData", HarbourShip());
            host.Run("click n17\nwait 0.5");
            Assert.Null(Find("ShipSkinPanel"));
        }

        [Fact]
        public void ShopAndHomeAreNotOpenAndTheMenuCountsToTheNewBalance()
        {
            var host = Play.Harbour();
            host.Run("click shopBtn");
            Assert.Equal(Word(38), Play.Text("text"));
            host.Run("wait 2\nclick homeBtn");
            Assert.Equal(Word(38), Play.Text("text"));
            // Money added outside the menu still reaches it. After 0.3 s the counter is somewhere
            // between 1000 and 1300, with +300 in n5, and a second later it reads 1300.
            GlobalData.Player.AddMoney(300);
            host.Run("wait 0.3");
            Assert.InRange(int.Parse(Play.Text("numText")), 1001, 1299);
            Assert.Equal("+300", Play.Text("n5"));
            host.Run("wait 1");
            Assert.Equal("1300", Play.Text("numText"));
        }

        [Fact]
        public void SettingsSetTheVolumesAndSaveTheToggles()
        {
            var save = Play.NewSave();
            var host = Play.Harbour(save);
            // Sliding the bars to 40 and 75 sets the volumes to 0.4 and 0.75. The clicks on n24
            // and on the check box move both toggles to 2.
            host.Run("click pauseBtn\nwait 0.5\nslide n14/bar 40\nslide n15/bar 75\nclick n24\nclick clickRangeCheckBox");
            Assert.Equal(0.4, AppMain.Inst.SoundMgr.BgVol, 3);
            Assert.Equal(0.75, AppMain.Inst.SoundMgr.EffectVol, 3);
            Assert.Equal(("40%", "75%"), (Play.Text("n14/num"), Play.Text("n15/num")));
            Assert.Equal((2, 2), (GameConst.IsHideHitPoint, GameConst.ClickRangeType));
            host.Run("click close\nwait 0.5\nclick pauseBtn\nwait 0.5");
            Assert.Equal("40%", Play.Text("n14/num"));
            Assert.True(((GButton)Find("n24")).selected);
            host.Run("click clickRangeCheckBox");
            Assert.Equal(1, GameConst.ClickRangeType);
            host.Run("click n7\nwait 0.1");
            Assert.NotNull(Find("TeamPanel"));
            host.Run("click n8\nclick SettingPanel/0\nwait 0.5");
            Assert.Null(Find("SettingPanel"));
            // After quit, Play.Start restores the first statics, so the 2 and 1 read below can
            // only come from the shared save folder.
            host.Do("quit");
            Play.Start(save).Run("click bgLoader\nwait 3");
            Assert.Equal((2, 1), (GameConst.IsHideHitPoint, GameConst.ClickRangeType));
        }

        [Fact]
        public void MainSettingsOpenTheirPanelsAndReplayTheTutorial()
        {
            var host = Play.Harbour();
            host.Run("click settingBtn\nwait 0.5\nclick n0/1");
            Assert.NotNull(Find("SettingPanel"));
            host.Run("click close\nwait 0.5\nclick n0/2\nwait 0.5");
            Assert.NotNull(Find("DealyPanel"));
            host.Run("click returnBtn\nwait 0.5\nclick n0/3");
            Assert.NotNull(Find("TeamPanel"));
            host.Run("click n8\nwait 0.5\nclick backBtn\nwait 0.5");
            Assert.Null(Find("MainSettingPanel"));
            // n0/0 asks with message 37. okBtn replays the tutorial, which removes the main scene
            // and shows text 14.
            host.Run("click settingBtn\nwait 0.5\nclick n0/0");
            Assert.Equal(Word(37), Play.Text("text"));
            host.Run("click okBtn");
            Assert.Equal(Word(14), Play.Text("descText"));
            Assert.Null(Find("MainSettingPanel"));
            Assert.Null(Find("MainScene"));
        }

        [Fact]
        public void CalibrationFromTheIntroSavesTheOffsetAndShowsTheGuideText()
        {
            var host = Play.Start();
            host.Run("click bgLoader\nwait 3\nclick dealyBtn\nwait 3.1");
            Assert.Equal("0.2", Play.Text("timeText"));
            var fly = Find("flyItem");
            Assert.Equal(BgName(99), Bg.clip.name); // second loop: the marker and the track start together
            Assert.InRange(Bg.time, 0.5f, 0.9f);
            // The marker runs left from x 1920 at 800 px per second of track time. At 0.7 s it
            // should be near 1920 − 560 = 1360, within 20 px.
            Assert.InRange(fly.x - (1920 - 800 * Bg.time), -20, 20);
            // preBtn adds 5 ms, so 0.2 becomes 0.205. Returning later keeps that value in
            // GameConst.QteDealyTime.
            host.Run("click preBtn");
            Assert.Equal("0.205", Play.Text("timeText"));
            var x = fly.x;
            host.Run("click frame");
            Assert.Equal(x, Find("showItem").x);
            host.Run("click tipBtn\nwait 0.5");
            Assert.NotNull(Find("tipText"));
            host.Run("click dealyTip/n8\nwait 0.5");
            Assert.Null(Find("tipText"));
            host.Run("click returnBtn\nwait 0.5");
            Assert.Equal(0.205f, GameConst.QteDealyTime);
            Assert.Equal(Word(14), Play.Text("descText"));
        }

        [Fact]
        public void CreditsScrollUpByThemselvesFollowADragAndClose()
        {
            var host = Play.Harbour();
            host.Run("click settingBtn\nwait 0.5\nclick n0/3\nwait 0.2");
            Assert.Null(Find("move")); // shown after the 0.5 s transition
            host.Run("wait 1");
            var move = Find("move");
            var y = move.y;
            host.Run("wait 1");
            // The list rises 60 px per second, so one second moves it from y to y − 60.
            Assert.Equal(y - 60, move.y);
            host.Run("drag move move 960 700"); // grabbed at its centre (y + 1200), let go at 700
            // Let go at 700 with the grab point 1200 px below its top, the top lands at −500. One
            // more frame of the 60 px per second scroll takes 1 px more.
            Assert.Equal(-500 - 1, move.y);
            host.Run("wait 30");
            // It stops with the bottom of the 2400 px list at the bottom of the 1080 px screen, y
            // = −1320. From −501 that is 819 px, under 14 s of scrolling.
            Assert.Equal(1080 - 2400, move.y);
            host.Run("click n8\nwait 0.5");
            Assert.Null(Find("TeamPanel"));
        }

        [Theory]
        [InlineData("fish", 599)]
        [InlineData("fish", 600)]
        [InlineData("ship", 799)]
        [InlineData("ship", 800)]
        public void BuyingNeedsTheWholePrice(string what, int money)
        {
            var host = Play.Harbour();
            GlobalData.Player.Money = money;
            var price = what == "fish" ? 600 : 800;
            host.Run(what == "fish"
                ? "click shipClickMask\nwait 0.5\nclick nextSongBtn\nclick nextSongBtn\nclick n0/2/buy\nclick okBtn"
                : "click shipShopBtn\nwait 0.5\nclick nextBtn\nclick n32\nclick okBtn");
            var bought = money >= price;
            Assert.Equal(bought, what == "fish" ? GlobalData.Player.FishList.Contains(3) : GlobalData.Player.HasShip(2));
            Assert.Equal(bought ? money - price : money, GlobalData.Player.Money);
            // A fish that was not bought stays on c2 page 1, and a ship that was not bought stays
            // on page 2, for sale.
            if (what == "fish") Assert.Equal(bought ? 0 : 1, Page("SelectPanel", "c2"));
            else Assert.Equal(bought ? 1 : 2, Page("ShipSkinPanel"));
            Assert.Equal(!bought, Play.Text("text") == Word(32));
        }

        [Fact]
        public void LevelButtonsKeepTheirLocksAndTheSpeedWraps()
        {
            var host = Play.Harbour();
            host.Run("click shipClickMask\nwait 0.5");
            // Lazy again: ToArray runs the four clicks on n38, and c3 steps 1, 2, 3, then wraps to
            // 0.
            var pages = Enumerable.Range(0, 4).Select(_ => { host.Do("click n38"); return Page("SelectPanel", "c3"); });
            Assert.Equal(new[] { 1, 2, 3, 0 }, pages.ToArray());
            host.Run("click nextSongBtn\nclick nextSongBtn\nclick level1"); // the Shark, not owned: no level
            Assert.Equal((0, 2), (Page("SelectPanel"), Page("level1")));
            host.Run("click goBtn\nclick okBtn\nclick level2"); // owned, no score on level 2
            Assert.Equal(Word(39), Play.Text("text"));
            Assert.Equal((0, 2), (Page("SelectPanel"), Page("level2")));
            // A record for 302 with a score of 100 opens the Shark's level 2. Three nextSongBtn
            // clicks wrap round the three fish back to the Shark, so level2 now turns SelectPanel
            // to page 2.
            GlobalData.Player.HomeData.HandBookList.Add(new HandBookData(302) { maxScore = 100 });
            host.Run("wait 2\nclick nextSongBtn\nclick nextSongBtn\nclick nextSongBtn\nclick level2");
            Assert.Equal("Image/FishName/fish2", FishName());
            Assert.Equal(2, Page("SelectPanel"));
            // From the Shark's third song to a locked fish with two songs (the Octopus, priced here).
            AppMain.Inst.ConfigMgr.FishConfig.Get(1).openNeed = 100;
            host.Run("click nextSongBtn");
            Assert.Equal(("Image/FishName/fish3", 1), (FishName(), Page("SelectPanel", "c2")));
        }

        [Fact]
        public void CalibrationStepsBy5MsEvery02SecondsWithinOneSecond()
        {
            var host = Play.Harbour();
            // From 0.2, nextBtn twice takes off 10 ms and preBtn adds 5 back. That gives 0.195 s,
            // which is 39 steps of 5 ms.
            host.Run("click settingBtn\nwait 0.5\nclick n0/2\nwait 0.5\nclick nextBtn\nclick nextBtn\nclick preBtn");
            Assert.Equal("0.195", Play.Text("timeText"));
            Assert.Equal(960 - 39 * 4f, Find("guideItem").x, 2);  // 4 px a 5 ms step: the marker's 1920 px in 2.4 s
            // Held down, preBtn repeats every 0.2 s: four or five steps from 0.195 give 0.215 or
            // 0.22.
            host.Run("press preBtn\nwait 1");
            Assert.InRange(float.Parse(Play.Text("timeText")), 0.214f, 0.221f); // 4 or 5 steps
            // From 0.215 up to 1 is at most 157 steps, or 31.4 s, so 40 s reaches the upper limit.
            // One more click then stays at 1.
            host.Run("wait 40\nrelease preBtn\nclick preBtn");
            Assert.Equal("1", Play.Text("timeText"));
            // Going from 1 down to −1 is 400 steps, or 80 s, so 90 s reaches the lower limit.
            host.Run("press nextBtn\nwait 90\nrelease nextBtn\nclick nextBtn");
            Assert.Equal("-1", Play.Text("timeText"));
        }
    }
}

/*
 * Plays fishing rounds through a scripted host that clicks, waits and presses lanes, and checks
 * score counters, ship hp, result pages and open views. It then pins the scoring, grading, note
 * timing and hp rules by calling the managers and utilities directly. Harbour, GoFishing and
 * Tutorial leave the shared host field at a known point, usually music time 0. To steps the host
 * frame by frame on music time, while Tap and PlayMap turn beatmap notes into presses on their
 * beats. The singletons reached through B, S and Config are read live, so a start helper must run
 * before To, Tap or PlayMap.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FairyGUI;
using Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The fishing round: its jobs as a player drives them, then the rules they rest on.</summary>
    public class RoundTests
    {
        /// <summary>
        /// Lane names. PlayMap sends odd element ids to L and even ones to R.
        /// </summary>
        const string L = "qteLeftClickGraph", R = "qteRightClickGraph";
        /// <summary>
        /// One frame at 60 fps. To advances in steps of this, and note timings are offset in whole
        /// frames.
        /// </summary>
        const float Frame = 1 / 60f;
        Host host;

        static BuyuManager B => BuyuManager.Inst;
        static QteScoreMgr S => BuyuManager.Inst.ScoreMgr;
        static GameConfigTemp Config => AppMain.Inst.ConfigMgr.GameConfig.Get(1);
        /// <summary>
        /// Seconds since the round's music began, on the game clock. It stops while Time.timeScale
        /// is 0, which the pause test relies on.
        /// </summary>
        static float Music => Time.time - B.StartMusicTime;
        static string Text(string name) => Play.Text(name);
        /// <summary>
        /// Reads the selected page of the named component's "c1" controller. On JiesuanPanel-2 the
        /// tests expect 0 after a won round and 1 after a lost one.
        /// </summary>
        static int Page(string name) => ((GComponent)UIHost.Find(name)).GetController("c1").selectedIndex;
        static bool Created(string view) => AppMain.Inst.ViewMgr.CheckViewCreated(view);

        /// <summary>A player who has seen the intro, back in the harbour after a new start.</summary>
        void Harbour() => host = Play.Harbour();

        /// <summary>Ship, SelectPanel, the next fish (Tuna), go: returns at music time 0 of map 201.</summary>
        void GoFishing() => host.Run("click shipClickMask\nwait 1\nclick nextSongBtn\nclick goBtn\nwait 3.78333");

        /// <summary>A new player taps the title and takes the intro's tutorial button: returns at music 0.</summary>
        void Tutorial()
        {
            host = Play.Start();
            // The waits are timed so the host stops at music time 0 of the guide round.
            host.Run("click bgLoader\nwait 3\nclick buyuBtn\nwait 5.76667");
        }

        /// <summary>
        /// Stops at the first frame where music time reaches t - 0.008, so it can overshoot t by up
        /// to a frame. For example, with t = 3 it keeps waiting while Music &lt; 2.992. If music
        /// time is already past t, it returns at once.
        /// </summary>
        void To(float t)
        {
            while (Music < t - 0.008f) host.Wait(Frame);
        }

        /// <summary>
        /// A tap is a press held for two frames and then released, which is short enough to count
        /// as a single tap note.
        /// </summary>
        void Tap(string lane)
        {
            host.Do("press " + lane);
            host.Wait(2 * Frame);
            host.Do("release " + lane);
        }

        /// <summary>Plays the map's notes in [from, until) on their beats; then the jump and five punches.</summary>
        void PlayMap(int bgm, float from = 0, float until = 99, params int[] skip)
        {
            // Map ids run from 1 to Count. The early return below assumes they are in time order.
            var map = new ConfigMap<BuyuBeatTemp>("beatmap/beatMap_" + bgm, false);
            for (int i = 1; i <= map.Count; i++)
            {
                var n = map.Get(i);
                // Beatmap times are in milliseconds. end is the release time of a hold, for
                // example time 9000 with holdTime 1000 gives 9.0 to 10.0 s.
                float t = n.time / 1000f, end = t + n.holdTime / 1000f;
                if (t < from || skip.Contains(i)) continue;
                // Returns instead of skipping, so every later id is dropped too.
                if (t >= until) return;
                var lane = n.elementID % 2 == 1 ? L : R;
                switch (n.elementID)
                {
                    case 1: case 2: To(t); Tap(lane); break;
                    // A hold is released three frames after its end so it completes by itself
                    // rather than through an early release.
                    case 3: case 4: To(t); host.Do("press " + lane); To(end + 3 * Frame); host.Do("release " + lane); break;
                    // A two-hand note: both lanes are pressed and released in the same frame, one
                    // frame before the beat.
                    case 5: To(t - Frame); host.Do("press " + L); host.Do("press " + R); host.Do("release " + L); host.Do("release " + R); break;
                    case 999:
                        // The jump is tapped a fixed delay after the marker. The delay is scaled
                        // by timediff and divided by gameSpeed, so at speed 2 the wait is half as
                        // long.
                        To(t + 8 * B.timediff / B.gameSpeed + Frame);
                        Tap(L);
                        // The five punches are right-lane taps a quarter second apart.
                        for (int k = 0; k < 5; k++) { host.Wait(0.25f); Tap(R); }
                        break;
                }
            }
        }

        // ---- the jobs ----

        [Fact]
        public void RoundFromTheHarbourEndsOnTheSuccessPageAndPays()
        {
            Harbour();
            int money = GlobalData.Player.Money;
            host.Run("click shipClickMask\nwait 1");
            Assert.Equal("Go", Text("goBtn"));
            GoFishing();
            Assert.True(Created(ViewName.BuyuPanel));
            Assert.NotNull(B.bigFishModel);
            Assert.NotNull(UIHost.Find("ready"));
            Assert.Equal(2, B.FishId);

            To(3); Tap(L);
            // The first perfect at combo 1 shows 200 on the score text.
            Assert.Equal((1, 0, "200"), (S.perfectCount, S.goodCount, Text("BuyuPanel/scoreText")));
            To(4.15f); Tap(R);
            Assert.Equal((1, 1, 2), (S.perfectCount, S.goodCount, S.comboCount));
            To(5.3f);                                    // the tap note at 5.0 passed: a miss
            // A missed tap costs 20 hp, taking a full 100 to 80, and breaks the combo.
            Assert.Equal((1, 0, 80), (S.missCount, S.comboCount, B.Shipdata.CurHp));
            Assert.Equal(0.5f, B.shiproleModel.GetShipAnim().skeleton.A);   // the hit ship flashes
            var bar = (GComponent)UIHost.Find("hpbar");
            // The hp bar width is proportional to the hp share: 368 × 80/100 = 294.4.
            Assert.Equal(368 * 0.8f, bar.GetChild("curBar").width, 2);
            To(6 - Frame); host.Do("key K");             // the down lane by key
            Assert.Equal(2, S.perfectCount);
            PlayMap(201, from: 6.5f);
            // After the last note, eight seconds are enough for the result page to open.
            host.Wait(8);

            Assert.Equal(0, Page("JiesuanPanel-2"));
            Assert.Equal(S.curScore.ToString(), Text("JiesuanPanel-2/scoreText"));
            Assert.Equal(("1", "1", S.maxCombo.ToString()), (Text("n92"), Text("n98"), Text("n29")));
            Assert.Equal("Image/QteLevel/jiesuan_1", ((GLoader)UIHost.Find("n76")).url);
            Assert.NotNull(UIHost.Find("n111"));
            Assert.Equal("100", Text("MoneyFont"));      // money 100 at grade A (scale 1)
            int gain = GlobalData.Player.Money - money - 100 - 5 * 2;   // 5 punches pay coin[1] 2
            Assert.True(gain >= 0 && gain % 5 == 0, "gold notes pay coin[0] 5: " + gain);

            // n14 leaves the results for the harbour and closes both round panels.
            host.Do("click n14");
            Assert.True(AppMain.Inst.ViewMgr.GetView<MainScene>(ViewName.MainScene).isShowing);
            Assert.False(Created(ViewName.BuyuPanel));
            Assert.False(Created("JiesuanPanel"));
        }

        [Fact]
        public void LostRoundShowsTheFailurePage()
        {
            Harbour();
            int money = GlobalData.Player.Money;
            GoFishing();
            // With no input, the misses sink the ship within nine seconds.
            host.Wait(9);
            Assert.False(B.Shipdata.IsLife);
            Assert.Equal(1, Page("JiesuanPanel-2"));
            // The failure text is drawn from the configured fail words, so only membership is
            // checked.
            var words = Config.fishingFailWord.Select(id => AppMain.Inst.ConfigMgr.CNConfig.Get(id).word);
            Assert.Contains(Text("n38"), words);
            host.Do("click n14");
            Assert.True(AppMain.Inst.ViewMgr.GetView<MainScene>(ViewName.MainScene).isShowing);
            Assert.False(Created(ViewName.BuyuPanel));
            // A lost round pays nothing.
            Assert.Equal(money, GlobalData.Player.Money);
        }

        [Fact]
        public void RestartFromTheResultsPlaysTheSameFishAgain()
        {
            Harbour();
            GoFishing();
            host.Wait(9);
            // Keeps the old manager so the test can prove that the restart builds a new one.
            var lost = B;
            host.Do("click n15");
            Assert.NotNull(UIHost.Find("LoadPanel"));
            // Covers the LoadPanel and the countdown up to music time 0 of the new round.
            host.Wait(4.78333f);
            Assert.NotSame(lost, B);
            Assert.Equal((2, 0), (B.FishId, B.hard));
            Assert.False(Created("JiesuanPanel"));
            To(3); Tap(L);
            // The restarted round starts at full hp again, 100, with fresh counters.
            Assert.Equal((1, 0, 100), (S.perfectCount, S.missCount, B.Shipdata.CurHp));
        }

        [Fact]
        public void ShareFromTheSuccessPage()
        {
            Harbour();
            GoFishing();
            PlayMap(201);
            // Waits long enough for the success page to show; n123 then opens the share view.
            host.Wait(6);
            host.Do("click n123");
            var icon = B.BigFishData.Temp.icon;
            Assert.Equal("Image/FishShare/" + icon, ((GLoader)UIHost.Find("monster")).url);
            Assert.Equal("Image/QteLevel/jiesuan_4", ((GLoader)UIHost.Find("ShareBG/n7")).url);
            Assert.Equal(S.curScore.ToString(), Text("ShareBG/scoreText"));
            host.Do("click n3");
            host.Wait(1);
            // n3 shares the share panel itself, which the ShareTool records as LastShared.
            Assert.Same(AppMain.Inst.ViewMgr.GetView<SharePanel>("Share"), AppMain.Inst.ShareTool.LastShared);
            host.Do("click n2");
            Assert.False(Created("Share"));
            // Closing the share view leaves the success page on page 0.
            Assert.Equal(0, Page("JiesuanPanel-2"));
        }

        [Fact]
        public void PauseResumesAfterTheCountdownRestartsAndGoesBack()
        {
            Harbour();
            GoFishing();
            PlayMap(201, until: 5.5f);
            To(5.5f);
            host.Do("click pauseBtn");
            Assert.True(Created("Setting"));
            // Pausing sets timeScale to 0, which freezes music time: after two real seconds Music
            // is unchanged.
            Assert.Equal(0, Time.timeScale);
            float stopped = Music;
            host.Wait(2);
            Assert.Equal(stopped, Music);
            host.Do("click close");
            // Closing the settings starts a countdown shown as 3, then 2 one second later.
            Assert.Equal("3", Text("ResumePanel/n0"));
            host.Wait(1);
            Assert.Equal("2", Text("ResumePanel/n0"));
            PlayMap(201, from: 5.5f, until: 14);
            // Notes played right after the countdown still land perfectly.
            Assert.Equal((0, 0), (S.missCount, S.goodCount));
            Assert.Equal(1, Time.timeScale);

            var first = B;
            To(14.1f);
            var passing = QteModelMgr.GetCanClickModel(QteClickMgr.LeftPos);    // the note at 14.0, let pass
            while (passing.timeCurve.t + Frame / 2 < 0.85f) host.Wait(Frame);  // pause the frame before its miss
            host.Run("click pauseBtn\nclick restartGame\nwait 4.78333");
            Assert.NotSame(first, B);
            // A restart from the pause menu restores timeScale to 1 and the new round starts at
            // music time 0.
            Assert.Equal((2, 1f), (B.FishId, Time.timeScale));
            Assert.InRange(Music, -0.01f, 0.01f);

            // n20 in the pause menu goes back to the harbour and also restores timeScale.
            host.Run("click pauseBtn\nclick n20");
            Assert.True(AppMain.Inst.ViewMgr.GetView<MainScene>(ViewName.MainScene).isShowing);
            Assert.False(Created(ViewName.BuyuPanel));
            Assert.False(Created("Setting"));
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void TutorialRoundFromTheIntroAndAfterCalibration()
        {
            Tutorial();
            Assert.Equal(Config.guideFishId, B.FishId);
            To(0.9f);
            Assert.Equal(1, Page("GuidePanel"));
            Assert.Equal(AppMain.Inst.ConfigMgr.GuideConfig.Get(1).desc, Text("tipText"));
            // These notes are the holds and the two-hand note, so both calls below play single
            // taps only.
            int[] holdsAndTwoHands = { 8, 9, 10, 13 };
            PlayMap(1001, until: 8.5f, skip: holdsAndTwoHands);
            To(8.5f);
            Assert.Equal(2, Page("GuidePanel"));
            Assert.NotNull(UIHost.Find("pointUp"));      // the hit-point arrows
            To(9.6f);                                    // the left hand clicks from guide time 8.0 to 9.2 (music 8.8 to 10.0)
            Assert.True(((GComponent)UIHost.Find("leftHand")).GetTransition("clicking").playing);
            PlayMap(1001, from: 8.5f, skip: holdsAndTwoHands);   // single taps only
            // 1600 is the score the single taps alone reach.
            Assert.Equal(1600, S.curScore);
            while (!Created("GuideTextPanel")) host.Wait(Frame);
            Assert.Equal(AppMain.Inst.ConfigMgr.CNConfig.Get(Config.guideGroup4[0]).word, Text("descText"));
            host.Wait(2);
            Assert.True(AppMain.Inst.ViewMgr.GetView<MainScene>(ViewName.MainScene).isShowing);
            // Finishing the guide round clears GameConst.isGuide.
            Assert.False(GameConst.isGuide);

            host = Play.Start();
            // A second new player takes the intro's calibration path, dealyBtn and then returnBtn.
            // This path also lands at music time 0 of the guide round.
            host.Run("click bgLoader\nwait 3\nclick dealyBtn\nwait 1\nclick returnBtn\nwait 5.03333");
            Assert.InRange(Music, -0.01f, 0.01f);
            Assert.Equal(Config.guideFishId, B.FishId);
            host.Wait(26);                               // nothing played: the low score's page
            // Page 1 of GuideStartPanel carries the last word of guideGroup5.
            Assert.Equal(1, Page("GuideStartPanel"));
            Assert.Equal(AppMain.Inst.ConfigMgr.CNConfig.Get(Config.guideGroup5.Last()).word, Text("descText"));
            // dealyBtn retries the guide round on the same fish.
            host.Run("click dealyBtn\nwait 3.78333");    // retry
            Assert.Equal(Config.guideFishId, B.FishId);
            Assert.True(Created("GuidePanel"));
            host.Wait(26);
            // buyuBtn here leads back to the harbour instead of into a round.
            host.Do("click buyuBtn");                    // the harbour
            Assert.True(AppMain.Inst.ViewMgr.GetView<MainScene>(ViewName.MainScene).isShowing);
            Assert.False(Created("GuideTextPanel"));
        }

        // ---- the rules ----

        [Fact]
        public void ComboBandsScaleEachHit()
        {
            Play.Start();
            // A manager sized for 100 notes, taking 160 perfects in a row.
            var mgr = new QteScoreMgr(100);
            var gains = new List<int>();
            for (int i = 0; i < 160; i++)
            {
                int before = mgr.curScore;
                mgr.SetScore(QteScoreMgr.Perfect);
                // gains[i] is what the hit at combo i + 1 added, so gains[49] is combo 50.
                gains.Add(mgr.curScore - before);
            }
            // combo 50, 51, 60, 100 | 101, 110, 150 | 151
            int[] at = { 50, 51, 60, 100, 101, 110, 150, 151 };
            // The per-hit gain rises through a band, then drops at combo 101 from 320 to 150 and
            // climbs again to 300, where it stays from 150 on.
            Assert.Equal(new[] { 200, 220, 240, 320, 150, 180, 300, 300 }, at.Select(c => gains[c - 1]));
            int score = mgr.curScore;
            mgr.SetScore(QteScoreMgr.Good);
            // A good at combo 161 adds 150, half of the 300 a perfect adds at this combo.
            Assert.Equal(150, mgr.curScore - score);
            // The good still extends the combo, so maxCombo and HitCount both reach 161.
            Assert.Equal((161, 161), (mgr.maxCombo, mgr.HitCount));
        }

        [Theory]
        [InlineData(0, 0, QteScoreMgr.QteLevel_SSS, 1.5f)]
        [InlineData(4, 0, QteScoreMgr.QteLevel_SS, 1.3f)]
        [InlineData(5, 0, QteScoreMgr.QteLevel_S, 1.1f)]
        [InlineData(10, 0, QteScoreMgr.QteLevel_A, 1f)]
        [InlineData(0, 1, QteScoreMgr.QteLevel_A, 1f)]
        [InlineData(20, 0, QteScoreMgr.QteLevel_B, 1f)]
        [InlineData(0, 10, QteScoreMgr.QteLevel_B, 1f)]
        public void GradeAndMoneyScaleOfAHundredHits(int goods, int misses, int level, float scale)
        {
            Play.Start();
            // Misses are only counted while Gameing is true.
            B.Gameing = true;
            var mgr = new QteScoreMgr(100);
            for (int i = 0; i < goods; i++) mgr.SetScore(QteScoreMgr.Good);
            for (int i = 0; i < misses; i++) mgr.SetMiss();
            // Out of 100 hits: 4 goods give SS, 5 give S, 10 give A and 20 give B. A single miss
            // already gives A and 10 misses give B.
            Assert.Equal(level, mgr.GetLevel());
            Assert.Equal(scale, mgr.GetMoneyScale());
            // AllCombo holds exactly when no miss was counted.
            Assert.Equal(misses == 0, mgr.AllCombo);
        }

        [Fact]
        public void AFlawlessRoundOfFewerThanTenNotesGradesSSS()
        {
            Play.Start();
            // A fresh manager for 8 notes, with no hits recorded, grades SSS.
            Assert.Equal(QteScoreMgr.QteLevel_SSS, new QteScoreMgr(8).GetLevel());
        }

        [Fact]
        public void UnderACommaLocaleTheTutorialReadsItsTimesAsWritten()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma. The old culture is put back in finally so later
            // tests keep their own.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Tutorial();
                // A perfect here shows the tutorial's time strings were not misread under the
                // comma locale.
                To(3); Tap(L);                           // hit windows of "0.75" and such
                Assert.Equal(1, S.perfectCount);
                To(8.5f);                                // the guide entry at "7.6"
                Assert.Equal(2, Page("GuidePanel"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MissesCountOnlyInPlayAndALineMissOnlyBreaksTheCombo()
        {
            Play.Start();
            var mgr = new QteScoreMgr(10);
            mgr.SetScore(QteScoreMgr.Perfect);
            // Gameing is false here, so this miss changes nothing.
            mgr.SetMiss();
            Assert.Equal((1, 0), (mgr.comboCount, mgr.missCount));
            B.Gameing = true;
            // SetMiss(false) breaks the combo but adds no miss, and maxCombo keeps its 1.
            mgr.SetMiss(false);
            Assert.Equal((0, 0, 1), (mgr.comboCount, mgr.missCount, mgr.maxCombo));
        }

        [Fact]
        public void HitCountsTapsAsOneAndHoldsByTheirLength()
        {
            // One tap and two holds of 1000 and 1100 ms, counted with a step of 250.
            var beats = new List<BuyuBeatData> { new(1, 0, 0), new(3, 0, 1000), new(3, 0, 1100) };
            // The tap counts once and each of the two holds counts 6, for a total of 13.
            Assert.Equal(1 + 6 + 6, UIUtils.CalcBuyuAllCount(beats, 250));
            Assert.Equal(0, UIUtils.CalcQteScore(0));
            // No hits score 0, and eleven hits score 2220.
            Assert.Equal(2000 + 220, UIUtils.CalcQteScore(11));
        }

        [Theory]
        [InlineData(2000, 2000, "sss")]
        [InlineData(1800, 2000, "s")]
        [InlineData(1400, 2000, "a")]
        [InlineData(1399, 2000, "b")]
        [InlineData(5, 0, "sss")]
        [InlineData(0, 0, "b")]
        public void ScoreLevelByShareOfTheMost(int score, int all, string level)
        {
            // The rows pin the boundaries: 2000 of 2000 is sss, 90% is s, 70% is a, and one point
            // below 70% is b. With all at 0, any positive score is sss and 0 is b.
            Assert.Equal(level, UIUtils.CalcQteScoreLevel(score, all));
        }

        [Fact]
        public void BeatDataSpawnsNotesEarlyByTheirPreBeatsInTimeOrder()
        {
            Play.Start();
            foreach (var speed in new[] { 1f, 2f })
            {
                B.gameSpeed = speed;
                var ids = new List<int>();
                // Map 201 gives 18 beat entries, and its id list includes the markers 997, 998 and
                // 999 between the notes.
                var beats = BuyuConst.LoadBeatData(201, 0.25f, ref ids);
                Assert.Equal(18, beats.Count);
                Assert.Equal(new[] { 1, 2, 3, 997, 4, 5, 998, 999 }, ids);
                // The note at 3000 ms spawns 1500/speed ms early: 1500 at speed 1 and 2250 at
                // speed 2.
                Assert.Equal(3000 - 1500 / speed, beats[0].createTime);
                // The entries are sorted by spawn time.
                Assert.Equal(beats.Select(b => b.createTime).OrderBy(t => t), beats.Select(b => b.createTime));
                // The 997 marker keeps its 10000 ms time at both speeds.
                Assert.Equal(10000, beats.Single(b => b.eleId == 997).createTime);
                var order = beats.Select(b => b.eleId).Where(e => e == 997 || e == 4).ToArray();
                // the hold at 11000 spawns 1500 ms early at speed 1 (before the marker at 10000), 750 at speed 2
                Assert.Equal(speed == 1 ? new[] { 4, 997 } : new[] { 997, 4 }, order);
            }
        }

        [Theory]
        [InlineData(0.5f, 0.02f, 0.8f, 0.7f)]
        [InlineData(1f, 0.04f, 0.85f, 0.65f)]
        [InlineData(2f, 0.08f, 0.9f, 0.6f)]      // both ends clamped
        public void MoveDataWindowsWidenWithSpeed(float speed, float perfect, float max, float min)
        {
            Play.Start();
            B.gameSpeed = speed;
            var m = MoveData.CreateByTempid(1);
            // CheckT stays 0.75 at every speed, while the perfect window CheckRate doubles with
            // each doubling of speed.
            Assert.Equal(0.75f, m.CheckT);
            Assert.Equal(perfect, m.CheckRate, 4);
            Assert.Equal(max, m.MaxT, 4);
            Assert.Equal(min, m.MinT, 4);
            // WarningT equals MinT in each row.
            Assert.Equal(min, m.WarningT, 4);
        }

        [Theory]
        [InlineData(0f, true, true)]            // both lanes in one frame of each other: hit
        [InlineData(0f, false, false)]          // one lane only
        [InlineData(0.15f, true, false)]        // the lanes 0.15 s apart
        public void TwoHandNoteNeedsBothLanesWithinATenthOfASecond(float gap, bool both, bool hit)
        {
            Tutorial();
            // The left lane is pressed gap plus one frame before 13.0, and the right lane at 13.0.
            To(13 - gap - Frame);                        // the two-hand note at 13.0
            host.Do("press " + L);
            To(13);
            if (both) host.Do("press " + R);
            host.Wait(Frame);
            // The miss count is read after the judgement frame.
            int misses = S.missCount;
            To(13.5f);
            Assert.Equal(hit ? 1 : 0, S.perfectCount);
            // A failed two-hand note adds exactly one miss.
            Assert.Equal(hit ? misses : misses + 1, S.missCount);
        }

        [Theory]
        [InlineData(9.3f, 0)]                   // let go early: the line fails, combo broken, no miss
        [InlineData(9.85f, 5)]                  // let go inside the end window: one tick fewer
        [InlineData(10.2f, 6)]                  // held through: completes by itself
        public void HoldNotePaysWhileHeldAndFailsOnAnEarlyRelease(float release, int combo)
        {
            Tutorial();
            To(8.9f);
            // A snapshot before the hold, used to show the hold's outcome costs neither misses nor
            // hp.
            int misses = S.missCount, hp = B.Shipdata.CurHp;
            To(9);                                       // the hold on the up lane, 9.0 to 10.0
            host.Do("press " + L);
            To(release);
            host.Do("release " + L);
            To(10.5f);
            // The combo counts hold ticks: 6 when held through, 5 on a release inside the end
            // window, and 0 after an early release.
            Assert.Equal(combo, S.comboCount);
            Assert.Equal((misses, hp), (S.missCount, B.Shipdata.CurHp));
            while (B.Shipdata.CurHp == hp) host.Wait(Frame);    // the down hold at 11.0, let pass, hits the ship
            Assert.Equal("fBeHit", B.shiproleModel.Rolemodel.Anim.AnimationName);
        }

        [Fact]
        public void ShipHpStaysWithinZeroAndMaxAndSinkingIsFinal()
        {
            Play.Start();
            var ship = new ShipData().CreateByTemp(new ShipTemp { id = 1, health = 70 });
            ship.CurHp = 100;
            // CurHp is clamped to the template health of 70.
            Assert.Equal(70, ship.CurHp);
            ship.CurHp -= 25;
            // HpStaus is the hp percentage rounded up: 45/70 is 64.3, giving 65.
            Assert.Equal(65, ship.HpStaus);              // 45 of 70, rounded up
            ship.CurHp = -5;
            // Hp is floored at 0, and reaching 0 sinks the ship.
            Assert.Equal((0, false), (ship.CurHp, ship.IsLife));
            ship.CurHp = 70;
            // Raising hp after sinking restores the number but not IsLife.
            Assert.Equal((70, false), (ship.CurHp, ship.IsLife));
        }
    }
}

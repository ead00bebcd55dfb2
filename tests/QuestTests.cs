/*
 * Checks quests, item drops and the thanks page. The first tests run whole flows from
 * Play.Harbour: quests are accepted and claimed through the NPC buttons, and progress comes from a
 * Tuna round in which Round hits only the plain taps. The later tests start a new player, edit
 * config rows in memory and call QuestData.Check, QuestMgr.AddQuest, HomeData.CheckFish and
 * AwardManager.GetAward directly. Drops are made predictable by putting a Draws into RandomUtil's
 * random field.
 */
using System;
using System.IO;
using System.Linq;
using FairyGUI;
using Game;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Quests from the harbour's NPCs, item drops and the thanks page.</summary>
    public class QuestTests
    {
        static PlayerInfo P => GlobalData.Player;

        /// <summary>A Tuna easy round from the harbour to its success page: only the taps are hit (combo 7), the
        /// holds and two-hand notes are missed (the ship keeps 20 of 100), the jump is let go. atStart runs in the
        /// round's intro (music 0 is 227 frames after the click on goBtn).</summary>
        static void Round(Host host, Action atStart = null)
        {
            host.Run("click shipClickMask\nwait 1\nclick nextSongBtn\nclick goBtn");
            // 227 frames are 3.7833 s at 60 frames per second, the same wait Play.Round makes
            // before the first note.
            int music0 = Time.frameCount + 227;
            // Runs before the first note is waited for. Each later wait is measured from the
            // current frame, so time spent here comes out of that wait.
            atStart?.Invoke();
            foreach (var x in JArray.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "Config/beatmap/beatMap_201.json"))))
            {
                // Milliseconds × 0.06 gives frames at 60 per second, so a note at 1500 ms falls 90
                // frames after music0.
                int e = (int)x["elementID"], f = music0 + (int)Math.Round((int)x["time"] * 0.06);
                // Only elementID 1 and 2, the left and right taps, are played. Holds, two-hand
                // notes and the jump are skipped.
                if (e != 1 && e != 2) continue;
                host.Wait((f - Time.frameCount) / 60f);
                string lane = e == 1 ? "qteLeftClickGraph" : "qteRightClickGraph";
                host.Run("press " + lane + "\nrelease " + lane);
            }
            host.Wait(12);
        }

        /// <summary>
        /// Accepts quest 1 at npc101 with n30 and plays the round. It then leaves the results with
        /// okBtn and n14, returns to the harbour, claims with n32 and closes the reward message.
        /// </summary>
        static void Quest1(Host host)
        {
            host.Run("click npc101\nclick n30");
            Round(host);
            host.Run("click okBtn\nclick n14\nwait 3\nclick npc101\nclick n32\nclick okBtn");
        }

        /// <summary>
        /// Moves to ship 2, buys it with n32 and okBtn, closes the message and then the shop with
        /// n17. The waits let each panel open or close.
        /// </summary>
        const string BuyShip2 = "click shipShopBtn\nwait 1\nclick nextBtn\nwait 0.5\nclick n32\nclick okBtn\nwait 1\nclick okBtn\nclick n17\nwait 1";

        /// <summary>
        /// The NPC button's status page, compared with the SpineBtn.Status_ values. A value of 0
        /// means no mark, as after the last quest.
        /// </summary>
        static int Mark(int npc) => ((GComponent)UIHost.Find("npc" + npc)).GetController("status").selectedIndex;
        static bool Showing(string view) => AppMain.Inst.ViewMgr.CheckViewCreated(view) && AppMain.Inst.ViewMgr.GetView<BasePanel>(view).isShowing;
        static string Word(int id) => AppMain.Inst.ConfigMgr.CNConfig.Get(id).word;

        [Fact]
        public void AQuestIsAcceptedProgressedByARoundAndClaimed()
        {
            var host = Play.Harbour();
            // A new player's npc101 offers quest 1. One click on it makes that quest current and
            // Doing, before n30 is pressed.
            Assert.Equal(SpineBtn.Status_Accept, Mark(101));
            host.Do("click npc101");
            Assert.Equal((1, QuestStatus.Doing), (P.CurQuest.id, P.CurQuest.Status));
            Assert.Equal("Catch a Tuna.", Play.Text("questDesc"));
            Assert.Contains("(0/1)", Play.Text("questCon"));
            Assert.Equal("300", Play.Text("goldText"));
            host.Do("click n30");
            Assert.Equal(SpineBtn.Status_Wait, Mark(101));

            // During the intro, the in-round tracker n37 still reads 0/1 in red. Clicking it opens
            // QuestPanel, and n30 closes the panel again before the notes begin.
            Round(host, () =>
            {
                host.Wait(1);
                Assert.Equal("Quest: Catch a Tuna  [color=#ff0000] (0/1)[color=#ff0000]", UIHost.Find("n37/descText").text);
                host.Do("click n37");
                Assert.True(Showing("QuestPanel"));
                host.Do("click n30");
            });
            Assert.Equal(QuestStatus.Achieve, P.CurQuest.Status);
            Assert.EndsWith("(1/1)[color=#00ff00]", UIHost.Find("n37/descText").text);
            Assert.Equal(Word(47).Replace("$", "Tuna"), Play.Text("text"));
            host.Run("click okBtn\nclick n14\nwait 3");
            Assert.Equal(SpineBtn.Status_Claim, Mark(101));

            host.Do("click npc101");
            Assert.Equal(1, AppMain.Inst.ViewMgr.GetView<QuestPanel>("QuestPanel").contentPane.GetController("c1").selectedIndex);
            int money = P.Money;
            host.Do("click n32");
            // Claiming pays quest 1's 300, shown beside okBtn, and clears the current quest. Quest
            // 2 then becomes the only one offered, at npc102.
            Assert.Equal(money + 300, P.Money);
            Assert.Equal((Word(46), "+300"), (Play.Text("text"), ((GComponent)UIHost.Find("okBtn").parent).GetChild("numText").text));
            Assert.Null(P.CurQuest);
            Assert.Equal(new[] { 2 }, P.CanAcceptQuestList);
            Assert.Equal((0, SpineBtn.Status_Accept), (Mark(101), Mark(102)));
        }

        [Fact]
        public void TheLastQuestOpensTheThanksPageAndN11ClosesIt()
        {
            var host = Play.Harbour();
            Quest1(host);
            // Ship 2 is bought before quest 2 is taken. Clicking npc102 therefore accepts a quest
            // that is already achieved, and n32 claims it at once.
            host.Run(BuyShip2 + "\nclick npc102\nclick n32\nclick okBtn");
            host.Run("click npc101\nclick n30");
            Assert.Equal(3, P.CurQuest.id);
            Round(host);
            // Claiming quest 3 at npc102 opens ThanksPanel, leaves no quest to accept and gives
            // item 6.
            host.Run("click okBtn\nclick n14\nwait 3\nclick npc102\nclick n32\nwait 1");
            Assert.True(Showing("ThanksPanel"));
            Assert.Empty(P.CanAcceptQuestList);
            Assert.Contains(P.HomeData.ItemList, i => i.id == 6);
            host.Run("click n11\nwait 1");
            Assert.False(Showing("ThanksPanel"));
            Assert.Equal((0, 0), (Mark(101), Mark(102)));
        }

        [Fact]
        public void AShipQuestShowsTheShipAndIsAchievedWhenTheShipIsBought()
        {
            var host = Play.Harbour();
            Quest1(host);
            // npc102's quest is about a ship, so the panel shows the ship model and its name image
            // where a fish would be.
            host.Do("click npc102");
            Assert.NotNull(UIHost.Find("shipRoot"));
            Assert.Null(UIHost.Find("fishLoader"));
            Assert.Equal("Image/shipName/ship2", ((GLoader)UIHost.Find("fishNameLoader")).url);
            host.Do("click n30");
            Assert.Equal((2, QuestStatus.Doing), (P.CurQuest.id, P.CurQuest.Status));
            host.Run(BuyShip2);
            Assert.Equal(QuestStatus.Achieve, P.CurQuest.Status);
            Assert.Equal(SpineBtn.Status_Claim, Mark(102));
            host.Run("click npc102\nclick n32");
            Assert.Contains(P.HomeData.ItemList, i => i.id == 5);
            Assert.Equal(SpineBtn.Status_Accept, Mark(101));
        }

        [Fact]
        public void AFirstCatchDropIsGivenByItsNpcThenRoundsRollTheDropRow()
        {
            var host = Play.Harbour();
            Quest1(host);
            Assert.Equal(new[] { 1 }, P.HomeData.CanGetItemIdList);
            // The next click on npc101 gives the waiting item: DropItemPanel shows and item 1
            // moves from waiting to held.
            host.Do("click npc101");
            Assert.True(Showing("DropItemPanel"));
            Assert.Equal(new[] { 1 }, P.HomeData.ItemList.Select(i => i.id));
            Assert.Empty(P.HomeData.CanGetItemIdList);
            host.Wait(1);
            Assert.False(Showing("DropItemPanel"));
            host.Do("click npc101");
            Assert.NotNull(UIHost.Find("npc101/talkText"));   // he talks
            Assert.Single(P.HomeData.ItemList);

            // This catch rolls the Tuna's drop row with the real random source, so the check
            // allows no item or one of items 3 and 4.
            Round(host);
            Assert.True(P.HomeData.CanGetItemIdList.Count <= 1 && P.HomeData.CanGetItemIdList.All(i => i == 3 || i == 4));
        }

        // ---- the rules the jobs rest on ----

        static Host NewPlayer()
        {
            var host = Play.Start();
            host.Run("click bgLoader\nwait 3");
            return host;
        }

        /// <summary>
        /// Each row sets quest 1's type, condition, fish and difficulty, then reports a catch of
        /// type ctype with param, fishid and level. For example, type 2 with condition 5 counts a
        /// combo of 7 but not one of 4.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 2, 1, 1, 1, 2, 0, 1)]   // a catch of the quest's fish counts
        [InlineData(1, 1, 2, 1, 1, 1, 3, 0, 0)]   // another fish does not
        [InlineData(1, 1, 0, 1, 1, 1, 3, 0, 1)]   // fish 0: any fish
        [InlineData(1, 1, 2, 1, 2, 9, 2, 0, 0)]   // another type does not
        [InlineData(2, 5, 2, 1, 2, 4, 2, 0, 0)]   // combo under the condition
        [InlineData(2, 5, 2, 1, 2, 7, 2, 0, 1)]   // combo over it
        [InlineData(8, 2, 0, 1, 8, 1, 0, 0, 0)]   // ship: only that ship
        [InlineData(8, 2, 0, 1, 8, 2, 0, 0, 1)]
        [InlineData(1, 1, 2, 2, 1, 1, 2, 1, 0)]   // difficulty 2 needs level 2
        [InlineData(1, 1, 2, 2, 1, 1, 2, 2, 1)]
        public void QuestCheckFiltersTypeConditionFishAndDifficulty(int type, int condition, int fish, int difficulty,
            int ctype, int param, int fishid, int level, int num)
        {
            NewPlayer();
            var t = AppMain.Inst.ConfigMgr.QuestConfig.Get(1);
            (t.questType, t.condition, t.fish, t.difficulty) = (type, condition, fish, difficulty);
            var q = new QuestData().CreateByTempId(1);
            q.Check(ctype, param, fishid, level);
            Assert.Equal(0, q.num);   // not accepted yet: nothing counts
            q.Status = QuestStatus.Doing;
            q.Check(ctype, param, fishid, level);
            Assert.Equal(num, q.num);
            Assert.Equal(num == 1 ? QuestStatus.Achieve : QuestStatus.Doing, q.Status);
        }

        /// <summary>
        /// Appear type 0 needs nothing, 1 needs a ship and 2 needs a bought fish. Type 3 is refused
        /// even with both held.
        /// </summary>
        [Theory]
        [InlineData(0, 0, false, true)]
        [InlineData(1, 2, false, false)]   // ship 2 (appearNeed) not owned
        [InlineData(1, 2, true, true)]
        [InlineData(2, 3, false, false)]   // fish 3 (appearNeed) not bought
        [InlineData(2, 3, true, true)]
        [InlineData(3, 3, true, false)]    // no such appear type
        public void CanAcceptReadsTheAppearTypeAndNeed(int appearType, int need, bool has, bool accepted)
        {
            NewPlayer();
            var t = AppMain.Inst.ConfigMgr.QuestConfig.Get(3);
            (t.appearType, t.appearNeed) = (appearType, need);
            // has adds both a ship and a fish with the need's id, so the row's need is met
            // whichever one its type reads.
            if (has) { P.Ships.Add(need); P.AddFish(need); }
            QuestMgr.AddQuest(3);
            Assert.Equal(accepted, P.CurQuest?.id == 3);
        }

        [Fact]
        public void AShipQuestIsAchievedOnAcceptingWhenTheShipIsOwned()
        {
            NewPlayer();
            P.Ships.Add(2);
            QuestMgr.AddQuest(2);
            Assert.Equal(QuestStatus.Achieve, P.CurQuest.Status);
        }

        /// <summary>RandomUtil's draws, one after another.</summary>
        class Draws : System.Random
        {
            readonly int[] v; int i;
            public Draws(params int[] v) { this.v = v; }
            public override int Next(int min, int max) => v[i++];
        }

        /// <summary>
        /// Puts Draws into RandomUtil's non-public static random field by reflection, so the
        /// following rolls take the given values.
        /// </summary>
        static void Rolls(params int[] v) =>
            typeof(RandomUtil).GetField("random", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new Draws(v));

        /// <summary>
        /// The first draw is checked against the row's noDrop of 300, and the second picks by the
        /// weights 500 and 1000. A draw of 499 lands in the first weight (item 3), while 500 starts
        /// the second (item 4).
        /// </summary>
        [Theory]
        [InlineData(299, 0, 0)]     // under noDrop (300): nothing
        [InlineData(300, 499, 3)]   // weights 500, 1000
        [InlineData(300, 500, 4)]
        public void ALaterCatchRollsTheFishsDropRow(int first, int second, int item)
        {
            NewPlayer();
            P.HomeData.CheckFish(2, 201, 1, 100, 1, false);
            Assert.Equal(new[] { 1 }, P.HomeData.CanGetItemIdList);   // first catch on the song: firstBlood
            P.HomeData.CanGetItemIdList.Clear();
            Rolls(first, second);
            P.HomeData.CheckFish(2, 201, 1, 200, 1, false);
            Assert.Equal(item == 0 ? new int[0] : new[] { item }, P.HomeData.CanGetItemIdList);
        }

        [Fact]
        public void AnItemHeldOrWaitingIsNotDroppedAgain()
        {
            NewPlayer();
            P.HomeData.ItemList.Add(new HomeItemData().CreateByTemp(1));
            P.HomeData.CheckFish(2, 201, 1, 100, 1, false);   // Tuna's first-catch item is held
            Assert.Empty(P.HomeData.CanGetItemIdList);
            // Both later catches draw 300 and then 0, which picks item 3 each time. The second
            // catch finds item 3 already waiting and does not add it again.
            Rolls(300, 0, 300, 0);
            P.HomeData.CheckFish(2, 201, 1, 100, 1, false);
            P.HomeData.CheckFish(2, 201, 1, 100, 1, false);
            Assert.Equal(new[] { 3 }, P.HomeData.CanGetItemIdList);
            P.HomeData.CheckFish(3, 301, 1, 100, 1, false);    // the Shark has no first-catch item
            Assert.Equal(new[] { 3 }, P.HomeData.CanGetItemIdList);
        }

        /// <summary>
        /// An award is type#value: 1#300 pays 300 money and 5#6 gives item 6. An empty value or a
        /// third part gives nothing, and message 46 shows only when money is paid.
        /// </summary>
        [Theory]
        [InlineData("1#300", 300, 0)]
        [InlineData("5#6", 0, 6)]
        [InlineData("1#", 0, 0)]
        [InlineData("1#2#3", 0, 0)]
        public void AwardStringsPayMoneyOrAnItem(string award, int money, int item)
        {
            NewPlayer();
            int before = P.Money;
            var t = AppMain.Inst.ConfigMgr.QuestConfig.Get(1);
            t.itemAward = new[] { award };
            AwardManager.GetAward(t);
            Assert.Equal(before + money, P.Money);
            Assert.Equal(item == 0 ? new int[0] : new[] { item }, P.HomeData.ItemList.Select(i => i.id));
            if (money > 0) Assert.Equal(Word(46), Play.Text("text"));
        }
    }
}

/*
 * Builds progress into a fresh save folder, restarts the game on that folder and checks that
 * player state, achievements and settings read back unchanged. Restart quits the running host and
 * starts a new one on the same folder, so callers must keep the host it returns. Player flattens
 * money, ships, fish, quests, guides, home items and their grid placement, and handbook records
 * into one " | "-joined string, so a single equality compares all of them. Achievements flattens
 * the achievement list the same way, sorted by id.
 */
using System.Linq;
using FairyGUI;
using Game;
using Xunit;

namespace Tests
{
    /// <summary>Progress kept across a quit and a new start on the same save folder.</summary>
    public class SaveTests
    {
        static Host Restart(Host host, string save)
        {
            // Quits the running host before a new start on the same folder, then taps the title.
            host.Do("quit");
            host = Play.Start(save);
            host.Run("click bgLoader\nwait 3");
            return host;
        }

        static string Player()
        {
            var p = GlobalData.Player;
            var h = p.HomeData;
            // The field order matters: the test indexes the split string, with money at index 0
            // and the handbook at index 10.
            return string.Join(" | ", p.Money, string.Join(",", p.Ships), p.ShipId, string.Join(",", p.FishList),
                p.CurQuest.id + ":" + p.CurQuest.Status, string.Join(",", p.CanAcceptQuestList), string.Join(",", p.GuideList),
                string.Join(",", h.ItemList.Select(i => i.id + " " + i.time)), string.Join(",", h.CanGetItemIdList),
                string.Join(";", h.HomeDic[1].Select(g => string.Join(",", g.ItemList.Select(x => x.ItemData.id + "@" + x.pos)))),
                string.Join(",", h.HandBookList.Select(r => r.bgmId + ":" + r.maxScore + ":" + r.level + ":" + r.isFullCombo)));
        }

        [Fact]
        public void ThePlayersProgressIsAsItWas()
        {
            var save = Play.NewSave();
            var host = Play.Harbour(save);
            // Quest 1 taken, a Tuna caught, the quest claimed, Joe's shell got, quest 2 taken from Ann;
            // the Cat Cruiser bought and used, the Shark bought, the shell put on grid 3.
            host.Run("click npc101\nclick n30");
            Play.Round(host);
            host.Run("click okBtn\nclick n14\nwait 3\nclick npc101\nclick n32\nclick okBtn\nclick npc101\nwait 1\nclick npc102\nclick n30");
            host.Run("click shipShopBtn\nwait 1\nclick nextBtn\nwait 0.5\nclick n32\nclick okBtn\nwait 1\nclick okBtn\nclick n3\nclick n17\nwait 1");
            host.Run("click shipClickMask\nwait 1\nclick nextSongBtn\nclick nextSongBtn\nclick n0/2/buy\nclick okBtn\nclick closeBtn\nwait 1");
            AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").ShowById(1);
            host.Run("wait 1\ndrag itemList/0 grid3 1160 130\nclick closeBtn\nwait 1");
            var before = Player();
            // Fields 1 to 9 are pinned exactly, leaving out money at 0 and the handbook at 10.
            Assert.Equal(new[] { "1,2", "2", "3", "2:Achieve", "2", "1,4", "", "", ";;;1@0;;;;;;" }, before.Split(" | ")[1..10]);
            // Only the map id of the handbook record is pinned.
            Assert.StartsWith("201:", before.Split(" | ")[10]);
            host = Restart(host, save);
            AppMain.Inst.ViewMgr.GetView<HomePanel>("HomePanel").ShowById(1);
            host.Wait(1);
            Assert.Equal(before, Player());
            // After the reload, the shell appears on grid3 as a HomeGridItem child, not only in
            // the saved data.
            Assert.IsType<HomeGridItem>(((GComponent)UIHost.Find("grid3")).GetChildAt(4));
        }

        /// <summary>
        /// Sorted by id so the string does not depend on list order; each entry is id:count:status.
        /// </summary>
        static string Achievements() => string.Join(",", AchieveMgr.Inst.achieveSave.AchieveList.OrderBy(a => a.id).Select(a => a.id + ":" + a.count + ":" + a.Status));

        [Fact]
        public void AchievementProgressAndTakenAwardsAreAsTheyWere()
        {
            var save = Play.NewSave();
            var host = Play.Harbour(save);
            Play.Round(host);
            host.Run("click n14\nwait 1");
            host = Restart(host, save);
            // After one round, achievements 1, 3 and 4 show count 1 with status 2, while 2 and 5
            // do not.
            Assert.Equal("1:1:2,2:1:0,3:1:2,4:1:2,5:0:0", Achievements());
            AppMain.Inst.ViewMgr.GetView<AchievePanel>("AchievePanel").Show();
            host.Run("wait 1\nclick typeList/1\nclick itemList/1/n4");
            // Money is read after the award is taken, so the comparison below shows the payout was
            // saved.
            var money = GlobalData.Player.Money;
            host = Restart(host, save);
            // Taking the award moves achievement 1 from status 2 to 3, and that survives the
            // restart.
            Assert.Equal(("1:1:3,2:1:0,3:1:2,4:1:2,5:0:0", money), (Achievements(), GlobalData.Player.Money));
        }

        [Fact]
        public void SettingsAreAsTheyWere()
        {
            var save = Play.NewSave();
            var host = Play.Harbour(save);
            host.Run("click settingBtn\nwait 0.5\nclick n0/2\nwait 0.5\nclick preBtn\nclick preBtn\nclick returnBtn\nwait 0.5\nclick backBtn\nwait 0.5");
            host.Run("click pauseBtn\nwait 0.5\nclick n24\nclick clickRangeCheckBox\nclick close\nwait 0.5");
            // The delay of 0.21, the hidden hit point and the click range type all survive a
            // restart, and the pause menu shows both check boxes selected.
            Assert.Equal((0.21f, 2, 2), (GameConst.QteDealyTime, GameConst.IsHideHitPoint, GameConst.ClickRangeType));
            host = Restart(host, save);
            Assert.Equal((0.21f, 2, 2), (GameConst.QteDealyTime, GameConst.IsHideHitPoint, GameConst.ClickRangeType));
            host.Run("click pauseBtn\nwait 0.5");
            Assert.True(((GButton)UIHost.Find("n24")).selected && ((GButton)UIHost.Find("clickRangeCheckBox")).selected);
        }

        [Fact]
        public void AFolderWithNoSaveStartsANewPlayerAndASavedOneIsLoaded()
        {
            var save = Play.NewSave();
            var host = Play.Harbour(save);
            GlobalData.Player.AddMoney(234);
            host.Do("quit");
            // A start with no folder gives a new player with 1000 money.
            Play.Start().Run("click bgLoader\nwait 3");
            Assert.Equal((true, 1000), (GlobalData.User.isNew, GlobalData.Player.Money));
            Restart(host, save);
            // Restarting on the save loads it back: no longer new, with 1000 + 234 = 1234 money.
            Assert.Equal((false, 1234), (GlobalData.User.isNew, GlobalData.Player.Money));
        }
    }
}

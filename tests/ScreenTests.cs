/*
 * Drives the game's panels through a scripted host that reads click, drag, press, type and wait
 * commands. Each screen test starts at the harbour and opens a panel the way game code does, by
 * fetching it from the view manager and calling Show or ShowById. It then checks labels,
 * controllers and save data. The later tests call the data rules the screens rest on directly:
 * grid footprints, achievement counting and payment, and handbook records. All tests read and
 * change shared globals such as GlobalData.Player, AchieveMgr and Time.timeScale, so each one
 * starts its own host first.
 */
using System;
using System.Linq;
using FairyGUI;
using Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The screens no button opens, opened as the code opens its panels.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// The name is the view manager's key, not the component's name: "CreateRole" is opened
        /// here, while its component is then found as "CreateRolePanel".
        /// </summary>
        static T View<T>(string name) where T : BasePanel, new() => AppMain.Inst.ViewMgr.GetView<T>(name);
        static GObject Find(string name) => UIHost.Find(name);
        /// <summary>
        /// Children come back in display index order, which is the order the list assertions
        /// compare. A name that finds nothing, or finds a non-component, throws here instead of
        /// returning an empty array.
        /// </summary>
        static GObject[] Kids(string name) { var c = (GComponent)Find(name); return Enumerable.Range(0, c.numChildren).Select(c.GetChildAt).ToArray(); }
        /// <summary>
        /// First throws if the save holds no achievement with that id, so a missing entry fails the
        /// test at once.
        /// </summary>
        static AchieveData Achieve(int id) => AchieveMgr.Inst.achieveSave.AchieveList.First(a => a.id == id);

        [Fact]
        public void AchievementsListByCategoryCountRoundsAndPayTheirAward()
        {
            var host = Play.Harbour();
            Play.Round(host);
            host.Run("click n14\nwait 1");
            View<AchievePanel>("AchievePanel").Show();
            host.Wait(1);
            var types = Kids("typeList");
            // The five category tabs take their labels from CN config entries 301 to 305, in that
            // order.
            Assert.Equal(new[] { 301, 302, 303, 304, 305 }.Select(id => AppMain.Inst.ConfigMgr.CNConfig.Get(id).word), types.Select(b => b.text));
            string Listed() => string.Join(",", Kids("itemList").Select(i => ((GComponent)i).GetChild("nameText").text));
            Assert.Equal("Fisher,First Catch,Full Combo,Tuna Master,New Ship", Listed());
            // A finished entry, then one not yet finished (status 0), on the same row.
            host.Run("click typeList/2\nclick typeList/4");
            // Tab 2 and then tab 4 leave one row, New Ship, and its c1 controller shows 0, the
            // status of an entry that is not yet finished.
            Assert.Equal(("New Ship", 0), (Listed(), ((GComponent)Kids("itemList")[0]).GetController("c1").selectedIndex));
            host.Do("click typeList/1");
            Assert.Equal("Fisher,First Catch", Listed());
            // One perfect Tuna round: a catch (needType 1) and a full combo on fish 2 (needType 3).
            Assert.Equal(new[] { (1, 0), (1, 2), (1, 2), (1, 2), (0, 0) }, new[] { 2, 1, 3, 4, 5 }.Select(id => (Achieve(id).count, Achieve(id).Status)));
            var money = GlobalData.Player.Money;
            // The second row is id 1, because ids are listed in sort order and id 2 sorts before
            // id 1. Its n4 button pays 100 and moves it to status 3 (claimed).
            host.Do("click itemList/1/n4");
            Assert.Equal((money + 100, 3), (GlobalData.Player.Money, Achieve(1).Status));
            host.Run("click n14\nwait 1");
            Assert.False(View<AchievePanel>("AchievePanel").isShowing);
            // Buying a ship through the shop finishes id 5 while the achievement panel is closed.
            host.Run("click shipShopBtn\nwait 0.5\nclick nextBtn\nclick n32\nclick okBtn\nwait 1");
            Assert.Equal(2, Achieve(5).Status);
            View<AchievePanel>("AchievePanel").Show();
            // The panel's first child closes it, and typeList goes with it.
            host.Run("wait 1\nclick AchievePanel/0\nwait 1");
            Assert.Null(Find("typeList"));
        }

        [Fact]
        public void HomeBoxPagesShowsTipsAndPlacesAndMovesItemsOnTheGrids()
        {
            var host = Play.Harbour();
            var home = GlobalData.Player.HomeData;
            // These are added to the box before the panel opens, so its first page shows them.
            foreach (var id in new[] { 1, 2, 4, 5, 6 }) home.ItemList.Add(new HomeItemData().CreateByTemp(id));
            View<HomePanel>("HomePanel").ShowById(1);
            host.Wait(1);
            string Box() => string.Join(",", Kids("itemList").Select(i => ((HomeBoxItem)i).Item.id));
            string Grid(int g) => string.Join(",", home.GetGridData(1, g).ItemList.Select(p => p.ItemData.id + "@" + p.pos));
            int Masks(int g) => Kids("grid" + g).Count(k => k is HomeGridMask);
            // The box shows three items a page: five items give the pages "1,2,4" and "5,6".
            Assert.Equal("1,2,4", Box());
            host.Do("click nextBtn");
            Assert.Equal("5,6", Box());
            // n23 hides the box list. boxBtn brings it back, and preBtn returns it to the first
            // page.
            host.Run("click nextBtn\nclick n23");
            Assert.Null(Find("itemList"));
            host.Run("click boxBtn\nclick preBtn");
            Assert.Equal("1,2,4", Box());
            host.Do("click itemList/1");
            // Selecting the lamp (template 2) fills its description and time from the item data
            // and switches n24's c1 controller to 1.
            Assert.Equal(("A tall lamp.", home.ItemList[1].time, 1), (Play.Text("descText"), Play.Text("timeText"), ((GComponent)Find("n24")).GetController("c1").selectedIndex));
            // The lamp (two cells side by side) dropped on grid 1's lower row; then the chair (three cells) finds it taken.
            host.Do("drag itemList/1 grid1 540 300");
            Assert.Equal(("2@2", "1,4,5"), (Grid(1), Box()));
            // The chair is now itemList/1. Its footprint meets the lamp, so the grid and the box
            // are unchanged and a tip is shown.
            host.Do("drag itemList/1 grid1 540 150");
            Assert.Equal(("2@2", "1,4,5"), (Grid(1), Box()));
            Assert.NotNull(Find("TipDialog"));
            // The plant, the last page's one item, leaves the box: the box goes back to its last page.
            host.Run("wait 2\nclick nextBtn\ndrag itemList/0 grid3 1170 140");
            Assert.Equal(("6@0", "1,4,5"), (Grid(3), Box()));
            // The shell, put on grid 0's top right cell of a panel 150 below the screen's top, is picked up there and moved to grid 5.
            View<HomePanel>("HomePanel").y = 150;
            host.Do("drag itemList/0 grid0 290 280");
            View<HomePanel>("HomePanel").y = 0;
            Assert.Equal(("1@1", "4,5"), (Grid(0), Box()));
            // grid0/4 is the shell's placed item. Dragging it to grid 5 empties grid 0 and leaves
            // no HomeGridItem child behind.
            host.Do("drag grid0/4 grid5 170 460");
            Assert.Equal(("", "1@0", 0), (Grid(0), Grid(5), Kids("grid0").Count(k => k is HomeGridItem)));
            // Touching the placed lamp picks it up: the masks show where it fits.
            host.Do("press grid1/4");
            Assert.Equal((2, 1), (Masks(1), Masks(5)));
            host.Run("click closeBtn\nwait 1");
            Assert.False(View<HomePanel>("HomePanel").isShowing);
        }

        [Fact]
        public void HandbookShowsTheRecordsOneAtATime()
        {
            var host = Play.Harbour();
            Play.Round(host);
            host.Run("click n14\nwait 1");
            Play.Round(host, 101, skip: 1);
            host.Run("click n14\nwait 1");
            View<HomePanel>("HomePanel").ShowById(1);
            host.Run("wait 1\nclick handbookBtn");
            // Joins name, length and description, the image url, and the min and max loader scales
            // as "min-max". It ends with one digit each for buyuTag, yunyuTag and allTag: 1 when
            // the tag is present, 0 when absent.
            string Shown() => string.Join(" ", new[] { "nameText", "lenText", "descText" }.Select(n => Play.Text("HomeHandBook/" + n)))
                + " " + ((GLoader)Find("HomeHandBook/imgLoader")).url + " " + Find("HomeHandBook/minLoader").scale.x + "-" + Find("HomeHandBook/maxLoader").scale.x
                + " " + string.Join("", new[] { "buyuTag", "yunyuTag", "allTag" }.Select(n => Find("HomeHandBook/" + n) != null ? 1 : 0));
            Assert.Equal("Tuna 120 A fast fish. Image/FishHead/fish1 1-1 101", Shown());
            host.Do("click HomeHandBook/nextBtn");
            Assert.Equal("Octopus 80 A clever fish. Image/FishHead/fish3 0.9-1.1 100", Shown());
            // On the last record nextBtn stays put, and preBtn goes back to Tuna.
            host.Do("click HomeHandBook/nextBtn");
            Assert.Equal("Octopus", Play.Text("HomeHandBook/nameText"));
            host.Do("click HomeHandBook/preBtn");
            Assert.Equal("Tuna", Play.Text("HomeHandBook/nameText"));
            host.Do("click HomeHandBook/maskGraph");
            Assert.Null(Find("HomeHandBook"));
            // Reopening starts again at the first record.
            host.Do("click handbookBtn");
            Assert.Equal("Tuna", Play.Text("HomeHandBook/nameText"));
        }

        [Fact]
        public void CreateRoleTakesSixCharactersAndSetsTheName()
        {
            var host = Play.Harbour();
            View<CreatePanel>("CreateRole").Show();
            host.Run("wait 1\ntype roleName Marinella");
            // "Marinella" is cut to its first six characters, and descText shows CN entry 999.
            Assert.Equal((AppMain.Inst.ConfigMgr.CNConfig.Get(999).word, "Marine"), (Play.Text("descText"), Play.Text("roleName")));
            host.Do("click namemask");
            Assert.Equal("", Play.Text("roleName"));
            host.Run("type roleName Ann\nclick createBtn\nwait 1");
            Assert.Equal("Ann", GlobalData.Player.PlayerName);
            Assert.Null(Find("CreateRolePanel"));
            View<CreatePanel>("CreateRole").Show();
            // Closing through the panel's first child leaves the name set earlier.
            host.Run("wait 1\ntype roleName Bob\nclick CreateRolePanel/0\nwait 1");
            Assert.Equal("Ann", GlobalData.Player.PlayerName);
            Assert.Null(Find("CreateRolePanel"));
        }

        [Fact]
        public void RestartDialogStartsTheSameFishAgain()
        {
            var host = Play.Harbour();
            // Paused, as the dialog expects (it closes the pause panel and sets the time scale back).
            host.Run("click shipClickMask\nwait 1\nclick goBtn\nwait 6\nclick pauseBtn\nwait 0.5");
            Assert.Equal((true, 0f), (BuyuManager.Inst.Gameing, Time.timeScale));
            View<ReStartPanel>("ReStartPanel").Show();
            host.Run("wait 0.5\nclick returnBtn");
            Assert.Null(Find("ReStartPanel"));
            View<ReStartPanel>("ReStartPanel").Show();
            host.Run("wait 0.5\nclick restartBtn");
            // restartBtn switches c1 to 1 and destroys the play and settings views at once. The
            // dialog is gone two seconds later, and play resumes with fish 1.
            Assert.Equal(1, ((GComponent)Find("ReStartPanel")).GetController("c1").selectedIndex);
            Assert.False(AppMain.Inst.ViewMgr.CheckViewCreated("BuyuPanel") || AppMain.Inst.ViewMgr.CheckViewCreated("Setting"));
            host.Wait(2);
            Assert.Null(Find("ReStartPanel"));
            Assert.Equal(1, BuyuManager.Inst.FishId);
            host.Wait(4);
            Assert.True(BuyuManager.Inst.Gameing && View<BuyuPanel>("BuyuPanel").isShowing);
        }

        // ---- the rules the screens rest on ----

        static Host NewPlayer()
        {
            var host = Play.Start();
            // Clicking bgLoader leaves the start screen, so the globals are loaded before any data
            // test uses them.
            host.Run("click bgLoader\nwait 1");
            return host;
        }

        static HomeItemData Item(int id) { var item = new HomeItemData().CreateByTemp(id); GlobalData.Player.HomeData.ItemList.Add(item); return item; }

        [Theory]
        [InlineData(1, "0,1,2,3", "0,1,2")]
        [InlineData(2, "0,2", "0")]
        [InlineData(3, "0,1", "0")]
        [InlineData(4, "0", "")]
        [InlineData(5, "0", "0")]
        [InlineData(6, "0", "")]
        [InlineData(7, "0", "")]
        [InlineData(8, "0", "")]
        public void AFootprintStartsWhereAllItsCellsAreFree(int sizeType, string empty, string cell3Taken)
        {
            NewPlayer();
            var grid = new HomeGridData();
            var shape = new SpecialItemTemp { sizeType = sizeType };
            // Cells are 0 1 / 2 3, and the result lists each start cell where the whole shape
            // fits. For example, sizeType 2 covers two cells side by side, so it fits at 0 (0,1)
            // and at 2 (2,3); once cell 3 is taken, only 0 remains.
            Assert.Equal(empty, string.Join(",", grid.CheckItem(shape)));
            grid.AddItem(Item(1), 3);
            Assert.Equal(cell3Taken, string.Join(",", grid.CheckItem(shape)));
        }

        [Fact]
        public void PlacingChecksTheFootprintAndRemovingFreesItIntoTheBox()
        {
            NewPlayer();
            var box = GlobalData.Player.HomeData.ItemList;
            var grid = new HomeGridData();
            HomeItemData rug = Item(3), shell = Item(1), lamp = Item(2), chair = Item(4), plant = Item(6);
            Assert.True(grid.CheckIn(plant, 3)); // shapes of three cells or more start at 0 whatever the cell
            grid.AddItem(rug, 1); // cells 1 and 3
            Assert.DoesNotContain(rug, box);
            // The shell fits at 0 but not at 1, which the rug holds. The lamp would need 0 and 1,
            // or 2 and 3, so both touch the rug, and the chair does not fit either.
            Assert.Equal((true, false, false, false, false), (grid.CheckIn(shell, 0), grid.CheckIn(shell, 1), grid.CheckIn(lamp, 0), grid.CheckIn(lamp, 2), grid.CheckIn(chair, 0)));
            // Cell 3 is held by the rug, so the shell is refused and stays in the box.
            grid.AddItem(shell, 3);
            Assert.Contains(shell, box);
            Assert.Equal((rug, rug), (grid.GetItemByPos(1).ItemData, grid.GetItemByPos(3).ItemData));
            Assert.Null(grid.GetItemByPos(0));
            // Removing by either of the rug's cells frees both of them and puts the rug back in
            // the box.
            grid.RemoveItem(rug, 1);
            Assert.Contains(rug, box);
            Assert.Empty(grid.ItemList);
            Assert.Null(grid.GetItemByPos(3));
            Assert.True(grid.CheckIn(chair, 0));
        }

        [Fact]
        public void AnAchievementCountsItsEventsAndPaysOnce()
        {
            NewPlayer();
            var any = new AchieveData().CreateById(2); // needType 1, any target, 3 times, pays 300
            var tuna = new AchieveData().CreateById(4); // needType 3 on fish 2, once
            // Check takes (needType, target). Achievement 2 ignores needType 3. Achievement 4
            // counts only on fish 2 and returns true when that count finishes it.
            Assert.Equal((false, false, true), (any.Check(3, 2), tuna.Check(3, 1), tuna.Check(3, 2)));
            Assert.Equal((0, 1, 2), (any.count, tuna.count, tuna.Status));
            Assert.False(tuna.Check(3, 2));
            var money = GlobalData.Player.Money;
            // An award asked for before the entry is finished pays nothing and leaves status 0.
            any.GetAward();
            Assert.Equal((money, 0), (GlobalData.Player.Money, any.Status));
            // Achievement 2 accepts any target, so 7 and 0 both count, giving 2 of 3.
            any.Check(1, 7); any.Check(1, 0);
            Assert.Equal(0, any.Status);
            any.Check(1, 0);
            Assert.Equal((3, 2), (any.count, any.Status));
            // The second call pays nothing, because status 3 marks the award as already paid.
            any.GetAward(); any.GetAward();
            Assert.Equal((money + 300, 3), (GlobalData.Player.Money, any.Status));
            Assert.True(any.CompareTo(new AchieveData().CreateById(1)) < 0); // sort 1 before sort 2
        }

        [Fact]
        public void AHandbookRecordIsKeptPerSongWithTheBestScoreAndLevel()
        {
            NewPlayer();
            var home = GlobalData.Player.HomeData;
            // Records are keyed by the second argument. The best score and level are kept, while
            // the full combo flag takes the latest call's value.
            home.CheckFish(2, 201, 1, 3000, 3, true);
            home.CheckFish(2, 201, 1, 2000, 2, false);
            home.CheckFish(1, 101, 1, 1000, 1, true);
            var tuna = home.GetFishHandBookById(201);
            Assert.Equal((3000, 3, false), (tuna.maxScore, tuna.level, tuna.isFullCombo)); // full combo: the last round's
            // Records keep the order in which each song was first recorded.
            Assert.Equal(new[] { 201, 101 }, home.HandBookList.Select(r => r.bgmId));
            // An index past the end, or an unknown id, gives null.
            Assert.Equal((tuna, null), (home.GetFishHandBookByIndex(0), home.GetFishHandBookByIndex(2)));
            Assert.Null(home.GetFishHandBookById(202));
        }
    }
}

/*
 * Starts the game twice on one save: the first run plays the intro and reaches the harbour. The
 * second run finds the player no longer new and opens the main scene with the saved money shown.
 */
using Game;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void NewPlayerGetsTheIntroThenTheHarbourOnTheNextStart()
        {
            var save = Play.NewSave();
            var host = Play.Start(save);
            Assert.Contains("versionText=1.0.0", host.Do("look"));
            host.Run("click bgLoader\nwait 3");
            Assert.True(GlobalData.User.isNew);
            Assert.NotNull(FairyGUI.UIHost.Find("dealyBtn"));
            Assert.NotNull(FairyGUI.UIHost.Find("buyuBtn"));
            // Quitting lets the next Play.Start load the same save.
            host.Do("quit");

            host = Play.Start(save);
            host.Run("click bgLoader\nwait 3");
            Assert.False(GlobalData.User.isNew);
            Assert.True(AppMain.Inst.ViewMgr.CheckViewCreated(ViewName.MainScene));
            Assert.Equal(GlobalData.Player.Money.ToString(), Play.Text("numText"));
        }
    }
}

/*
 * Title screen: a full-screen background that starts the game when tapped, a version label, and a
 * splash overlay shown briefly on entry. OnInit looks up the children once, and OnShown positions
 * them for the current screen from a 1920-wide design, then adds a FirstLoadPanel that hideFirst
 * hides after 1.5 seconds. A tap loads the user and goes to the first guide step for new players
 * or for players whose GuideList lacks entry 1. Anyone else goes to the menu and main scene behind
 * the loading panel.
 */
using UnityEngine;

namespace Game
{

    public class StartPanel : BasePanel
    {

        FairyGUI.GImage startImg;
        FairyGUI.GLoader bgLoader;
        FairyGUI.GComponent first;
        FairyGUI.GGroup versionGroup;

        public StartPanel()
        {
            this.PanelName = ViewName.StartPanel;
            // pkgName is also read by OnShown to create FirstLoadPanel from the same package.
            this.pkgName = "Start";
            this.objName = "StartPanel";
            CreateUI();
        }


        protected override void OnInit()
        {
            base.OnInit();
            contentPane.MakeFullScreen();
            bgLoader = contentPane.GetChild("bgLoader").asLoader;
            bgLoader.url = ResUtil.GetPanelBgImage("StartBg");
            // Tapping the background is what starts the game; see onClickStart.
            bgLoader.onClick.Add(onClickStart);
            startImg = contentPane.GetChild("n9").asImage;
            // Not touchable, so the image does not catch taps meant to start the game.
            startImg.touchable = false;
            contentPane.GetChild("versionText").asTextField.text = Application.version;
            versionGroup = contentPane.GetChild("n14").asGroup;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Ratio of screen width to the 1920 design width; a 3840x2160 screen gives 2.
            float scaleRate = Screen.width / 1920f;
            AppMain.Inst.SoundMgr.PlayBackGroundById(1);
            // Centres a 1440-tall background vertically in integer arithmetic: at 3840x2160, 2 *
            // 1440 = 2880, so y = -(2880 - 2160) / 2 = -360.
            bgLoader.y = -((int)(scaleRate * 1440) - Screen.height) / 2;
            // Rescales y by (int)(1080 / scaleRate) over 1080; at scaleRate 2 a y of 540 becomes
            // 540 * 0.5 = 270. It reads the current y, so the result depends on where the image is
            // when OnShown runs.
            startImg.y = ((int)(1080 / scaleRate)) * (startImg.y / 1080);
            float screenRate = (float)Screen.width / Screen.height;
            float designRate = 1920f / 1080f;
            // At 16:9 or wider the bottom edge comes from the 1080 design height (3840x2160 gives
            // 540 minus the group height). On taller screens it comes from the screen height in
            // design units, so 1920x1440 gives 1440 minus the group height.
            if (screenRate >= designRate)
            {
                versionGroup.y = (1080 / scaleRate) - versionGroup.height;
            }
            else
            {
                versionGroup.y = Screen.height / scaleRate - versionGroup.height;
            }

            // A new FirstLoadPanel is created and added on each OnShown call, sized to the screen
            // width and the screen height in design units, with x centring it on a 1920-wide
            // layout.
            first = FairyGUI.UIPackage.CreateObject(pkgName, "FirstLoadPanel").asCom;
            first.width = Screen.width;
            first.height = Screen.height / scaleRate;
            first.x = (1920 - first.width) / 2;
            first.visible = true;
            contentPane.AddChild(first);
            // One-shot timer: hideFirst runs once, 1.5 seconds later.
            FairyGUI.Timers.inst.Add(1.5f, 1, hideFirst);
        }

        void hideFirst(object o = null)
        {
            if (first != null)
            {
                first.visible = false;
            }
        }

        void onClickStart()
        {
            // Loads the user before GlobalData.User and GlobalData.Player are read below.
            GlobalData.LoaderUser();
            if (GlobalData.User.isNew)
            {
                enterGuide();
            }
            else
            {
                // A returning player without guide entry 1 is also sent to the guide.
                if (!GlobalData.Player.GuideList.Contains(1))
                {
                    enterGuide();
                }
                else
                {
                    AppMain.Inst.ViewMgr.GetView<LoadingPanel>(ViewName.LoadingPanel).ShowLoading(enterMainscene);
                }
            }
        }

        void enterMainscene()
        {
            Distroy();
            AppMain.Inst.ViewMgr.GetView<MenuPanel>(ViewName.MenuPanel).Show();
            AppMain.Inst.ViewMgr.GetView<MainScene>(ViewName.MainScene).Show();
        }

        protected override void DoHideAnimation()
        {
            base.DoHideAnimation();
        }

        void enterGuide()
        {
            // Entry 1 is added before the guide opens, so the next start from this screen skips
            // the guide.
            GlobalData.Player.GuideList.Add(1);
            AppMain.Inst.ViewMgr.GetView<GuideTextPanel>(ViewName.GuideTextPanel).ShowByType(0);
            Distroy();
        }

    }
}

/*
 * Settings dialog for music and effect volume, two gameplay toggles, and buttons to leave or
 * restart play. Its behaviour depends on GlobalData.Player.PStatus. When shown during fishing, it
 * pauses the game and switches the menu to page 4; closing then brings back the resume panel, and
 * hiding switches the menu to page 3. At home the back and restart buttons are hidden. The two
 * toggles flip GameConst values between 1 and 2.
 */
using FairyGUI;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class SettingPanel : BasePanel
    {
        private SoundSetCom bgCom;
        private SoundSetCom effectCom;
        private NormalBtn backBtn;
        private GButton teamBtn;
        private GButton helpBtn;
        private NormalBtn restartBtn;
        private GButton showHitBtn;
        private GButton clickRangeBtn;


        private GComponent closeBtn;
        public SettingPanel() : base()
        {
            PanelName = "Setting";
            pkgName = "SettingPanel";
            objName = "SettingPanel";

            // Children are fetched and wired in the constructor right after CreateUI, so they
            // exist before OnInit and OnShown run.
            CreateUI();



            bgCom = contentPane.GetChild("n14").asCom as SoundSetCom;
            effectCom = contentPane.GetChild("n15").asCom as SoundSetCom;
            teamBtn = contentPane.GetChild("n7").asButton;
            helpBtn = contentPane.GetChild("n8").asButton;
            backBtn = contentPane.GetChild("n20").asCom as NormalBtn;
            closeBtn = contentPane.GetChild("close").asCom;
            restartBtn = contentPane.GetChild("restartGame").asCom as NormalBtn;
            restartBtn.onClick.Add(onClickRestart);
            closeBtn.onClick.Add(closePanel);
           
            showHitBtn = contentPane.GetChild("n24").asButton;
            showHitBtn.onClick.Add(clickShowHitBtn);
            backBtn.onClick.Add(onClickBack);
            helpBtn.onClick.Add(onClickHelp);
            teamBtn.onClick.Add(onClickTeam);
            clickRangeBtn = contentPane.GetChild("clickRangeCheckBox").asButton;
            clickRangeBtn.onClick.Add(clickRange);
            // Volumes are stored as 0 to 1 and shown as percents, so a BgVol of 0.4 is passed as
            // 40; the second argument picks which volume the component edits, 0 for music and 1
            // for effects.
            bgCom.SetData(AppMain.Inst.SoundMgr.BgVol * 100, 0);
            effectCom.SetData(AppMain.Inst.SoundMgr.EffectVol * 100, 1);
            // Clicking the mask around the dialog closes it the same way the close button does.
            UIUtils.AddMask(contentPane, closePanel);
        }
        
        protected override void OnInit()
        {
            base.OnInit();
        }
        

        protected override void setItemExtension()
        {
            base.setItemExtension();
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "SoundSetCom"), typeof(SoundSetCom));
        }


        protected override void DoShowAnimation()
        {

            UIUtils.ShowDialogAnim(contentPane);
            base.DoShowAnimation();
        }

        protected override void DoHideAnimation()
        {
            UIUtils.HideDialogAnim(contentPane, null);
            base.DoHideAnimation();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The menu page switches here and back to page 3 in OnHide.
            if (GlobalData.Player.PStatus == PlayerStatus.Fishing)
            {
                AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel").ChangePage(4);
            }

            // Back and restart are hidden at home and shown in every other status.
            if (GlobalData.Player.PStatus == PlayerStatus.Home)
            {
                backBtn.visible = false;
                restartBtn.visible = false;
            }
            else
            {
                backBtn.visible = true;
                restartBtn.visible = true;
            }
            if (GlobalData.Player.PStatus == PlayerStatus.Fishing)
            {
                 BuyuManager.Inst.PauseGame();
                // The resume panel is paused only when the view manager reports it as already
                // created.
                if (AppMain.Inst.ViewMgr.CheckViewCreated("BuyuResumePanel"))
                {
                    AppMain.Inst.ViewMgr.GetView<BuyuResumePanel>("BuyuResumePanel").Pause();
                }
            }
            // Checkboxes are turned on here only when the stored value is 2; a value of 1 leaves
            // them as they were.
            if (GameConst.IsHideHitPoint == 2)
            {
                showHitBtn.selected = true;
            }
            if (GameConst.ClickRangeType == 2)
            {
                clickRangeBtn.selected = true;
            }
        }

        /// <summary>
        /// During fishing, the resume panel is shown before this panel is disposed.
        /// </summary>
        private void closePanel()
        {
            if (GlobalData.Player.PStatus == PlayerStatus.Fishing)
            {
                AppMain.Inst.ViewMgr.GetView<BuyuResumePanel>("BuyuResumePanel").ShowPanel();
            }
            this.Dispose();
        }

        protected override void OnHide()
        {
            base.OnHide();
            if (GlobalData.Player.PStatus == PlayerStatus.Fishing)
            {
                AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel").ChangePage(3);
            }
        }

        #region UI事件

        /// <summary>
        /// Clears the guide flag, exits the fishing session, and puts Time.timeScale back to 1 so
        /// the main scene runs at normal speed. It then disposes this panel and any guide panel
        /// before showing the main scene.
        /// </summary>
        private void onClickBack()
        {
            GameConst.isGuide = false;
            BuyuManager.Inst.BuyuExit();
            Time.timeScale = 1;
            this.Dispose();
            if (AppMain.Inst.ViewMgr.CheckViewCreated("GuidePanel"))
            {
                AppMain.Inst.ViewMgr.GetView<GuidePanel>("GuidePanel").Dispose();
            }
            AppMain.Inst.ViewMgr.GetView<MainScene>("MainScene").Show();
        }

        private void onClickRestart()
        {
            UIUtils.StopBuyu(this);

        }

        private void onClickHelp()
        {

        }

        private void onClickTeam()
        {
            AppMain.Inst.ViewMgr.GetView<TeamPanel>("TeamPanel").Show();
        }

        #endregion
        

        /// <summary>
        /// Toggles between 1 and 2, with any stored value other than 1 becoming 1; the checkbox is
        /// then set from the result so it matches GameConst.
        /// </summary>
        private void clickRange()
        {

            if (GameConst.ClickRangeType == 1)
            {
                GameConst.ClickRangeType = 2;
            }
            else
            {
                GameConst.ClickRangeType = 1;
            }
            clickRangeBtn.selected = GameConst.ClickRangeType == 2;
        }

        /// <summary>
        /// Same toggle as clickRange, applied to GameConst.IsHideHitPoint and its checkbox.
        /// </summary>
        private void clickShowHitBtn()
        {
            if (GameConst.IsHideHitPoint == 1)
            {
                GameConst.IsHideHitPoint = 2;
            }
            else
            {
                GameConst.IsHideHitPoint = 1;
            }
            showHitBtn.selected = GameConst.IsHideHitPoint == 2;
        }
    }
}

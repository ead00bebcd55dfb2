/*
 * Plays sequences of tutorial text and routes the player to the next step. ShowByType picks an
 * array of text ids: the first or second guide group, or, for type 2, a group chosen by Score. The
 * text ids are resolved through CNConfig. Each text plays transition t0, and its completion shows
 * the next one. When a sequence ends, type 0 reveals two buttons, type 1 goes straight into the
 * guide fishing round, and type 2 either offers a retry or returns to the main scene, depending on
 * the score band. Button handlers reuse the same paths.
 */
using FairyGUI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 引导文本界面
    /// </summary>
    public class GuideTextPanel : BasePanel
    {
        /// <summary>
        /// 控制点击页
        /// </summary>
        private Controller c1;

        /// <summary>
        /// 动画组件
        /// </summary>
        private Transition textT;

        /// <summary>
        /// 文本描述
        /// </summary>
        private GTextField descText;

        /// <summary>
        /// 按钮A
        /// </summary>
        private NormalBtn btnA;

        /// <summary>
        /// 按钮B
        /// </summary>
        private NormalBtn btnB;

        private int showType;
        private int scoreType;

        private int[] words;

        private int wordIndex;

        /// <summary>
        /// Score has to be set before ShowByType(2), which reads it to pick the closing text group.
        /// </summary>
        public int Score = 0;
        public GuideTextPanel()
        {
            PanelName = "GuideTextPanel";
            pkgName = "Guide";
            objName = "GuideStartPanel";
            CreateUI();
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.contentPane.MakeFullScreen();
            c1 = this.contentPane.GetController("c1");
            textT = this.contentPane.GetTransition("t0");
            descText = this.contentPane.GetChild("descText").asTextField;
            btnA = this.contentPane.GetChild("dealyBtn").asCom as NormalBtn;
            btnB = this.contentPane.GetChild("buyuBtn").asCom as NormalBtn;

            btnA.onClick.Add(clickBtnA);
            btnB.onClick.Add(clickBtnB);
        }


        public void ShowByType(int type)
        {
            // Page 2 is the text page. The closing branches of setCurText switch to page 0 or 1 to
            // reveal the buttons.
            c1.selectedIndex = 2;
            showType = type;
            switch (type)
            {
                case 0:
                    words = AppMain.Inst.ConfigMgr.GameConfig.Get(1).guideGroup1;
                    break;
                case 1:
                    words = AppMain.Inst.ConfigMgr.GameConfig.Get(1).guideGroup2;
                    break;
                case 2:
                    GameConst.isGuide = false;
                    setWords();
                    break;
            }
            // The index resets on every call, so a sequence always starts from its first text.
            wordIndex = 0;
            Show();
        }
        /// <summary>
        /// 设置文本
        /// </summary>
        private void setWords()
        {
            var list = AppMain.Inst.ConfigMgr.GameConfig.Get(1).guideScore;
            // The higher threshold is checked first. With guideScore {60, 90}, Score 95 gives
            // scoreType 0, Score 70 gives 1, and Score 40 gives 2.
            if (Score >= list[1])
            {
                words = AppMain.Inst.ConfigMgr.GameConfig.Get(1).guideGroup3;
                scoreType = 0;
                return;
            }
            if (Score >= list[0])
            {
                words = AppMain.Inst.ConfigMgr.GameConfig.Get(1).guideGroup4;
                scoreType = 1;
                return;
            }

            words = AppMain.Inst.ConfigMgr.GameConfig.Get(1).guideGroup5;
            scoreType = 2;
        }

        protected override void OnShown()
        {
            base.OnShown();
            AppMain.Inst.SoundMgr.StopBackGround();
            setCurText();
            UIUtils.ShowOverScreenPanelAllHide();
        }

        protected override void OnHide()
        {
            base.OnHide();
            UIUtils.HideOverScreenPanel();
        }

        /// <summary>
        /// 设置文本
        /// </summary>
        private void setCurText()
        {
            // A type outside 0 to 2 keeps the words array from the previous call.
            if (wordIndex >= words.Length)
            {
                //做完了，剩下的按钮显示

                switch (showType)
                {
                    case 0:
                        c1.selectedIndex = 0;
                        break;
                    case 1:
                        goBuyu();
                        break;
                    case 2:
                        //判断评分
                        if (scoreType == 2)
                        {
                            // Only the lowest score band shows page 1. There, button A re-enters
                            // the guide round and button B returns to the main scene.
                            c1.selectedIndex = 1;
                        }
                        else
                        {
                            dealyHideCb();
                        }

                        break;
                }

                return;
            }

            descText.text = AppMain.Inst.ConfigMgr.CNConfig.Get(words[wordIndex]).word;

           
            wordIndex++;

            // overPlay runs when t0 ends and calls setCurText again, so the texts chain without a
            // timer.
            textT.Play(overPlay);
        }

        /// <summary>
        /// 完成一次
        /// </summary>
        private void overPlay()
        {
            // Any open guide overlay is removed once a text finishes, so it does not sit on top of
            // the texts.
            if (AppMain.Inst.ViewMgr.CheckViewCreated("GuidePanel"))
            {
                AppMain.Inst.ViewMgr.GetView<GuidePanel>("GuidePanel").Dispose();
            }
            setCurText();
        }
        
        /// <summary>
        /// 点击按钮A
        /// </summary>
        private void clickBtnA()
        {
            if (showType == 0)
            {
                // After calibration, DealyPanel's hide callback runs showGuide, which moves on to
                // the type 1 sequence.
                AppMain.Inst.ViewMgr.GetView<DealyPanel>("DealyPanel").ShowAndHideCb(showGuide);
            }
            else
            {
                goBuyu();
            }
        }

        /// <summary>
        /// 延时界面隐藏的callback
        /// </summary>
        private void dealyHideCb()
        {
            // Disposes this panel before showing the main scene.
            Dispose();
            AppMain.Inst.ViewMgr.GetView<MainScene>("MainScene").Show();
        }

        /// <summary>
        /// 点击按钮B
        /// </summary>
        private void clickBtnB()
        {
            
            if (showType == 0)
            {
                // With type 0, button B skips calibration and reaches the type 1 sequence through
                // the loading panel.
                AppMain.Inst.ViewMgr.GetView<LoadingPanel>("LoadingPanel").ShowLoading(showGuide, null);
            }
            else
            {
                dealyHideCb();
            }
        }

        /// <summary>
        /// 展示引导
        /// </summary>
        private void showGuide()
        {
            Hide();
            // Hides first, then shows again with the type 1 texts, whose end leads into goBuyu.
            ShowByType(1);
        }

        /// <summary>
        /// 进入捕鱼
        /// </summary>
        private void goBuyu()
        {
            AppMain.Inst.ViewMgr.GetView<LoadingPanel>("LoadingPanel")
                .ShowLoading(showBuyu, createBuyu);
        }

        /// <summary>
        /// 创建捕鱼界面
        /// </summary>
        private void createBuyu()
        {
            // Destroys this panel, the one registered as GuideTextPanel, before the fishing scene
            // is entered.
            AppMain.Inst.ViewMgr.GetView<GuideTextPanel>("GuideTextPanel").Distroy();
            AppMain.Inst.ViewMgr.HideMainScene();
            GameConst.GameSpeedIndex = 1;
            // Enters fishing with the configured guide fish, at game speed index 1.
            UIUtils.EnterBuyu(AppMain.Inst.ConfigMgr.GameConfig.Get(1).guideFishId, 0);
        }

        /// <summary>
        /// 展示捕鱼界面
        /// </summary>
        private void showBuyu()
        {
            // Shows the guide overlay; its hints wait until GuidePanel.Start is called.
            AppMain.Inst.ViewMgr.GetView<GuidePanel>("GuidePanel").Show();
        }
    }
}

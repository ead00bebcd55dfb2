/*
 * Counts down 3, 2, 1, playing a sound and a transition for each number, and then hides. Hiding
 * resumes the game and disposes the panel, so each countdown needs a new panel.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
    public class BuyuResumePanel : BasePanel
    {
        Transition t0;
        GTextField numText;
        int curNum = 3;

        public BuyuResumePanel()
        {
            PanelName = "BuyuResumePanel";
            pkgName = "Buyu";
            objName = "ResumePanel";
            CreateUI();
        }
        protected override void OnInit()
        {
            base.OnInit();

            Center();
            numText = contentPane.GetChild("n0").asTextField;
            t0 = contentPane.GetTransition("t0");
        }

        public void ShowPanel()
        {
            // Resetting to 3 makes a repeat call restart the countdown from the top.
            curNum = 3;
            SetCurNum();
            if (!isShowing)
            {
                Show();
            }
        }
        protected override void OnShown()
        {
           base.OnShown();
        }

        protected override void OnHide()
        {
            base.OnHide();
            BuyuManager.Inst.ResumeGame();
            Dispose();
        }

        void SetCurNum()
        {
            if (curNum == 0)
            {
                Hide();
                return;
            }
            AppMain.Inst.SoundMgr.PlayEffectById(28);
            numText.text = curNum.ToString();
            // The number is shown before the decrement, so after 1 is shown the next transition
            // end sees 0 and hides the panel instead of showing 0.
            curNum--;
            t0.Play(overTrans);
        }

        void overTrans()
        {
            SetCurNum();
        }

        public void Pause()
        {
            if (t0.playing)
            {
                t0.Stop();
            }
        }
    }

}

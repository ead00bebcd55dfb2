/*
 * Full-screen panel from the Thanks package: its close button disposes it, and showing or hiding
 * fades it through the shared UIUtils panel animations.
 */
using UnityEngine;

namespace Game
{
    public class ThanksPanel : BasePanel
    {
        FairyGUI.GButton closebtn;

        public ThanksPanel()
        {
            this.PanelName = ViewName.ThanksPanel;
            this.pkgName = "Thanks";
            this.objName = "ThanksPanel";
            CreateUI();
        }

        protected override void OnInit()
        {
            base.OnInit();
            contentPane.MakeFullScreen();
            closebtn = contentPane.GetChild("n11").asButton;
            closebtn.onClick.Add(Dispose);
        }

        protected override void DoShowAnimation()
        {
            base.DoShowAnimation();
            UIUtils.ShowPanelAnim(this);
        }

        protected override void DoHideAnimation()
        {
            base.DoHideAnimation();
            // UIUtils calls HideImmediately once the 0.25-second fade-out completes.
            UIUtils.HidePanelAnim(this);
        }
    }
}

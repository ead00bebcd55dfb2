using FairyGUI;

namespace Game
{
    /// <summary>
    /// A short tip (Base/TipDialog) that closes by itself after showTime seconds.
    /// </summary>
    public class ShowTipDialog : BasePanel
    {
        GTextField text;
        float showTime = 1.5f;

        public ShowTipDialog()
        {
            PanelName = typeof(ShowTipDialog).Name;
            pkgName = "Base";
            objName = "TipDialog";
            CreateUI();
        }

        /// <summary>
        /// Each tip is its own window, kept out of the view manager.
        /// </summary>
        public static void CreateTipDialog(string str)
        {
            ShowTipDialog dialog = new ShowTipDialog();
            dialog.text.text = str;
            dialog.Show();
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.Center();
            text = contentPane.GetChild("text").asTextField;
        }

        protected override void DoShowAnimation()
        {
            UIUtils.ShowDialogAnim(contentPane);
            base.DoShowAnimation();
        }

        protected override void OnShown()
        {
            base.OnShown();
            Timers.inst.Add(showTime, 1, close);
        }

        void close(object o)
        {
            Dispose();
        }
    }
}

/*
 * CreateRewardDialog builds a new dialog, whose constructor runs CreateUI and so OnInit; it then
 * fills the fields OnInit looked up and shows the dialog. DoShowAnimation plays the shared dialog
 * animation before the window's own. Closing by okBtn or the mask calls Dispose, which also
 * removes the panel from ViewMgr.
 */
using FairyGUI;

namespace Game
{
    /// <summary>
    /// A reward notice (Base/RewardDialog): the text, the amount when there is one, and okBtn
    /// (or the mask) to close it.
    /// </summary>
    public class ShowRewardDialog : BasePanel
    {
        GTextField text;
        GTextField numText;
        GButton okBtn;

        public ShowRewardDialog()
        {
            PanelName = typeof(ShowRewardDialog).Name;
            pkgName = "Base";
            objName = "RewardDialog";
            CreateUI();
        }

        public static void CreateRewardDialog(string str, int num = 0)
        {
            ShowRewardDialog dialog = new ShowRewardDialog();
            dialog.text.text = str;
            // A zero or negative amount hides numText, but its text is still set, so num 0 gives
            // "+0".
            dialog.numText.visible = num > 0;
            dialog.numText.text = "+" + num;
            dialog.Show();
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.Center();
            text = contentPane.GetChild("text").asTextField;
            numText = contentPane.GetChild("numText").asTextField;
            okBtn = contentPane.GetChild("okBtn").asButton;
            okBtn.onClick.Add(Dispose);
            UIUtils.AddMask(contentPane, Dispose);
        }

        protected override void DoShowAnimation()
        {
            UIUtils.ShowDialogAnim(contentPane);
            base.DoShowAnimation();
        }
    }
}

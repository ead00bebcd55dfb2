/*
 * Shows the role-creation dialog. The player types a name of at most six characters, and the
 * create button stores it as the player's name and disposes the panel. Tapping the mask over the
 * name field focuses the input and clears it. A mask added through UIUtils with Dispose as its
 * handler also closes the panel, and showing the panel starts background music id 7.
 */
using FairyGUI;
using UnityEngine;
namespace Game
{
    public class CreatePanel : BasePanel
    {

        GTextField descText;
        GTextInput nameText;

        NormalBtn createBtn;

        GGraph nameMask;

        public CreatePanel()
        {
            PanelName = "CreateRole";
            pkgName = "CreateRole";
            objName = "CreateRolePanel";
            CreateUI();
        }


        protected override void OnInit()
        {
            base.OnInit();

            nameMask = contentPane.GetChild("namemask").asGraph;
            nameMask.onClick.Add(clickName);
            descText = contentPane.GetChild("descText").asTextField;
            nameText = contentPane.GetChild("roleName").asTextInput;
            createBtn = contentPane.GetChild("createBtn").asCom as NormalBtn;
            createBtn.onClick.Add(onClickCreate);
            nameText.maxLength = 6;
            descText.text = AppMain.Inst.ConfigMgr.CNConfig.Get(999).word;
            UIUtils.AddMask(contentPane, Dispose);

        }

        protected override void setItemExtension()
        {
            base.setItemExtension();
        }

        protected override void DoShowAnimation()
        {
            UIUtils.ShowDialogAnim(contentPane);
            base.DoShowAnimation();
        }

        protected override void DoHideAnimation()
        {
       
            UIUtils.HideDialogAnim(contentPane);
            base.DoHideAnimation();
        }

        protected override void OnShown()
        {
            base.OnShown();
            AppMain.Inst.SoundMgr.PlayBackGroundById(7, true, false);
        }

        void onClickCreate()
        {
            // The text is stored as typed, which includes an empty string if nothing was entered.
            GlobalData.Player.PlayerName = nameText.text;
            Dispose();
        }

        void clickName()
        {
            // Focus goes to the input's display object so typing starts there.
            Stage.inst.focus = nameText.displayObject;
            nameText.text = string.Empty;
        }
    }

}

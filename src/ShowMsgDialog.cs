using System;
using FairyGUI;

namespace Game
{
    /// <summary>
    /// A confirm dialog (Base/MsgDialog): okBtn closes it and calls callBack with param;
    /// cancelBtn and the mask close it and call cancelCallBack, if given, with param.
    /// </summary>
    public class ShowMsgDialog : BasePanel
    {
        GTextField text;
        GButton okBtn;
        GButton cancelBtn;
        Action<object> callBack;
        Action<object> cancelCallBack;
        object param;

        public ShowMsgDialog()
        {
            PanelName = typeof(ShowMsgDialog).Name;
            pkgName = "Base";
            objName = "MsgDialog";
            CreateUI();
        }

        public static void CreateMsgDialog(string str, Action<object> cb, object param, Action<object> cancelCb = null)
        {
            ShowMsgDialog dialog = new ShowMsgDialog();
            dialog.text.text = str;
            dialog.callBack = cb;
            dialog.param = param;
            dialog.cancelCallBack = cancelCb;
            dialog.Show();
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.Center();
            text = contentPane.GetChild("text").asTextField;
            okBtn = contentPane.GetChild("okBtn").asButton;
            cancelBtn = contentPane.GetChild("cancelBtn").asButton;
            okBtn.onClick.Add(clickOk);
            cancelBtn.onClick.Add(clickCancel);
            UIUtils.AddMask(contentPane, clickCancel);
        }

        protected override void DoShowAnimation()
        {
            UIUtils.ShowDialogAnim(contentPane);
            base.DoShowAnimation();
        }

        /// <summary>
        /// The dialog is gone before the callback runs, which may open another one.
        /// </summary>
        void clickOk()
        {
            Dispose();
            if (callBack != null)
            {
                callBack(param);
            }
        }

        void clickCancel()
        {
            Dispose();
            if (cancelCallBack != null)
            {
                cancelCallBack(param);
            }
        }
    }
}

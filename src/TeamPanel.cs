/*
 * Full-screen panel whose "move" child scrolls upward by itself once the opening transition t0
 * completes, and can also be dragged vertically by touch. The shared updateFlag drives the
 * auto-scroll: playOver and a touch release or swipe set it, while a touch start or reaching the
 * end clears it. The content's y is kept between 0 at the top and contentPane.height minus its own
 * height at the bottom.
 */
using UnityEngine;

namespace Game
{

    public class TeamPanel : BasePanel
    {
        FairyGUI.GComponent moveCom;
        FairyGUI.Transition imgTrans;
        FairyGUI.GLoader bgLoader;
        FairyGUI.GButton closeBtn;

        public TeamPanel()
        {
            this.PanelName = ViewName.TeamPanel;
            this.pkgName = "Team";
            this.objName = "TeamPanel";
            CreateUI();
        }

        protected override void OnInit()
        {
            base.OnInit();
            contentPane.MakeFullScreen();
            imgTrans = contentPane.GetTransition("t0");
            moveCom = contentPane.GetChild("move").asCom;
            closeBtn = contentPane.GetChild("n8").asButton;
            closeBtn.onClick.Add(Dispose);

            FairyGUI.SwipeGesture gester = new FairyGUI.SwipeGesture(moveCom);
            // A swipe is handled like a touch release, resuming auto-scroll.
            gester.onAction.Add(touchEnd);
            moveCom.onTouchBegin.Add(touchBegin);
            moveCom.onTouchEnd.Add(touchEnd);
            moveCom.onTouchMove.Add(touchMove);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Auto-scroll waits for the transition; playOver is its completion callback.
            imgTrans.Play(playOver);
        }

        void playOver()
        {
            moveCom.visible = true;
            updateFlag = true;
        }

        bool updateFlag;

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!updateFlag)
            {
                return;
            }

            // One unit per frame, so scroll speed follows the frame rate.
            moveCom.y -= 1f;

            checkOver();
        }

        void checkOver()
        {
            // Lowest allowed y, where the content's bottom meets the panel's bottom; a panel 1080
            // high with content 3000 high gives -1920.
            float minY = contentPane.height - moveCom.height;
            if (moveCom.y < minY)
            {
                // Stops auto-scroll at the end; a later touch release turns it back on, and each
                // frame is then clamped here again.
                updateFlag = false;
                moveCom.y = minY;
            }
        }

        float startY;

        float startTouchY;

        void touchBegin(FairyGUI.EventContext ctx)
        {
            updateFlag = false;
            // Finger and content positions are recorded so touchMove can apply the drag as an
            // offset from them.
            startTouchY = ctx.inputEvent.y;
            startY = moveCom.y;
        }

        void touchEnd()
        {
            updateFlag = true;
        }

        void touchMove(FairyGUI.EventContext ctx)
        {
            float endTouchY = ctx.inputEvent.y;
            float diffy = endTouchY - startTouchY;
            // Example: start y -500 and a finger moved down 200 give -300; any result above 0 pins
            // the top at 0.
            float newy = startY + diffy;
            if (newy > 0)
            {
                moveCom.y = 0;
                return;
            }
            moveCom.y = newy;
            checkOver();
        }

    }

}

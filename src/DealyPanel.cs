/*
 * Runs a delay calibration screen. A marker tweens across 1920 px in 2.4 s while a sound restarts
 * on every pass. Touching the frame stamps a second marker at the moving marker's current x, so
 * the user can compare it with a scale. The Pre and Next buttons shift that scale one 5 ms step
 * per tap, or repeatedly while held, with OnUpdate timing the repeats. The chosen offset is loaded
 * from GameConst.QteDealyTime when the panel is shown and written back to it when the panel is
 * hidden.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 延时校准界面
    /// </summary>
    public class DealyPanel : BasePanel
    {
        /// <summary>
        /// 刻度组件
        /// </summary>
        private GComponent guideItem;

        /// <summary>
        /// 飞行组件
        /// </summary>
        private GComponent flyItem;

        /// <summary>
        /// 点击显示组件
        /// </summary>
        private GComponent showItem;

        /// <summary>
        /// 时间文本
        /// </summary>
        private GTextField timeText;

        private GButton hideGuideBtn;
        private GButton tipBtn;
        private GButton returnBtn;

        /// <summary>
        /// 提示组件
        /// </summary>
        private GComponent tipItem;

        /// <summary>
        /// 点击区域
        /// </summary>
        private GGraph frameGraph;

        private GComponent preBtn;
        private GComponent nextBtn;

        /// <summary>
        /// 点击显示动画
        /// </summary>
        private Transition showTrans;

        /// <summary>
        /// Calibration offset in 5 ms steps. The GuideIndex setter keeps it within ±200 steps,
        /// which is ±1000 ms.
        /// </summary>
        private int guideIndex;

        /// <summary>
        /// 每毫秒移动距离
        /// </summary>
        private float oneDis;

        private AudioSource bgAudio;

        /// <summary>
        /// 隐藏时的回调
        /// </summary>
        private Action hideCb;

        /// <summary>
        /// Press state shared by the touch handlers and OnUpdate: the time of the press or of the
        /// last held step, whether a press is active, whether it has already stepped, and its
        /// direction (+1 or -1).
        /// </summary>
        private float touchTime;
        private bool touchIng;
        private bool touchStepped;
        private int touchOffset;

        /// <summary>
        /// 每格的毫秒数
        /// </summary>
        private int difftime = 5;

        /// <summary>
        /// 音乐长度（毫秒）
        /// </summary>
        private float musicLenth = 2400f;

        /// <summary>
        /// 长按变化间隔
        /// </summary>
        private float changeTime = 0.2f;

        public DealyPanel()
        {
            PanelName = "DealyPanel";
            pkgName = "DealyPanel";
            objName = "DealyPanel";
            CreateUI();
        }

        private int GuideIndex
        {
            get
            {
                return guideIndex;
            }
            set
            {
                // Out-of-range values are ignored, not clamped, so the scale and text keep their
                // last state. For example, 201 is dropped, while -200 is accepted.
                if (Mathf.Abs(value) > 200)
                {
                    return;
                }
                guideIndex = value;
                changeGuideIndex();
            }
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.contentPane.MakeFullScreen();
            guideItem = this.contentPane.GetChild("guideItem").asCom;
            flyItem = this.contentPane.GetChild("flyItem").asCom;
            showItem = this.contentPane.GetChild("showItem").asCom;
            timeText = this.contentPane.GetChild("timeText").asTextField;
            hideGuideBtn = this.contentPane.GetChild("hideBtn").asButton;
            tipBtn = this.contentPane.GetChild("tipBtn").asButton;
            returnBtn = this.contentPane.GetChild("returnBtn").asButton;
            tipItem = this.contentPane.GetChild("dealyTip").asCom;
            preBtn = this.contentPane.GetChild("preBtn").asCom;
            nextBtn = this.contentPane.GetChild("nextBtn").asCom;
            tipItem.GetChild("n8").asButton.onClick.Add(onClickTipItem);
            frameGraph = this.contentPane.GetChild("frame").asGraph;
            frameGraph.onTouchBegin.Add(onClickFrame);
            showTrans = this.contentPane.GetTransition("t1");

            hideGuideBtn.onClick.Add(onClickHideGuideBtn);
            tipBtn.onClick.Add(onClickTipBtn);
            returnBtn.onClick.Add(onClickReturnBtn);
            tipItem.onClick.Add(onClickTipItem);
            preBtn.onTouchEnd.Add(onTouchEndPreBtn);
            nextBtn.onTouchEnd.Add(onTouchEndNextBtn);
            preBtn.onTouchBegin.Add(onTouchPreBtn);
            nextBtn.onTouchBegin.Add(onTouchNextBtn);

            bgAudio = AppMain.Inst.SoundMgr.BGAudio;
            // oneDis has to be set before OnShown first assigns GuideIndex, because the redraw
            // multiplies by it.
            getChangeDistance();
            // This text stays on screen if the stored delay is outside ±1 s, because the setter
            // then skips the redraw.
            timeText.text = "0.000";
        }

        protected override void setItemExtension()
        {
            base.setItemExtension();
        }

        protected override void DoShowAnimation()
        {
            UIUtils.ShowPanelAnim(this);
            base.DoShowAnimation();
        }

        protected override void DoHideAnimation()
        {
            UIUtils.HidePanelAnim(this);
        }

        protected override void OnShown()
        {
            base.OnShown();
            UIUtils.ShowOverScreenPanelAllHide();
            // Converts the stored seconds into 5 ms steps, and the int cast truncates toward zero.
            // It goes through the setter so the scale and text are redrawn.
            GuideIndex = (int)(GameConst.QteDealyTime / 0.005f);
            // Both markers sit on the scale's vertical centre, so the stamped marker can be read
            // against it.
            var posY = guideItem.y + guideItem.height / 2f;
            flyItem.y = posY;
            showItem.y = posY;
            // Starts the endless pass loop: moveComplete resets the marker and starts a tween
            // whose completion calls moveComplete again.
            enter();
        }

        protected override void OnHide()
        {
            // The callback runs and is cleared so it fires only once per show. It runs before the
            // new delay is written to GameConst.QteDealyTime below.
            if (hideCb != null)
            {
                hideCb();
                hideCb = null;
            }
            base.OnHide();
            UIUtils.HideOverScreenPanel();
            // Steps back to seconds: index 20 gives 5 * 20 / 1000f = 0.1 s, and index -40 gives
            // -0.2 s.
            GameConst.QteDealyTime = difftime * guideIndex / 1000f;
            Distroy();
        }

        /// <summary>
        /// 显示并设置隐藏回调
        /// </summary>
        /// <param name="cb"></param>
        public void ShowAndHideCb(Action cb)
        {
            // A null callback leaves any earlier callback in place.
            if (cb != null)
            {
                hideCb = cb;
            }
            Show();
        }

        /// <summary>
        /// 点击隐藏指引按钮
        /// </summary>
        private void onClickHideGuideBtn()
        {
            // The toggle hides the moving marker while it is selected, so the user calibrates by
            // sound alone.
            flyItem.visible = !hideGuideBtn.selected;
        }

        /// <summary>
        /// 点击提示按钮
        /// </summary>
        private void onClickTipBtn()
        {
            tipItem.visible = true;
            UIUtils.ShowDialogAnim(tipItem);
        }

        /// <summary>
        /// 点击返回按钮
        /// </summary>
        private void onClickReturnBtn()
        {
            AppMain.Inst.SoundMgr.PlayBackGroundById(8, true, false);
            Hide();
        }

        /// <summary>
        /// 点击提示组件
        /// </summary>
        private void onClickTipItem()
        {
            // Plays the dialog's hide animation first; hideTipItem makes the tip invisible once
            // that animation ends.
            UIUtils.HideDialogAnim(tipItem, hideTipItem);
        }

        private void hideTipItem()
        {
            tipItem.visible = false;
        }

        private void onTouchEndPreBtn()
        {
            // A release before changeTime, with no held step yet, counts as a single tap of one
            // step. Held presses are stepped in OnUpdate instead. Pre adds to the index and Next
            // subtracts from it.
            if (!touchStepped && Time.time - touchTime < changeTime)
            {
                GuideIndex++;
            }
            touchIng = false;
        }

        private void onTouchEndNextBtn()
        {
            if (!touchStepped && Time.time - touchTime < changeTime)
            {
                GuideIndex--;
            }
            touchIng = false;
        }

        private void onTouchPreBtn()
        {
            touchChange(1);
        }

        private void onTouchNextBtn()
        {
            touchChange(-1);
        }

        /// <summary>
        /// 开始长按变化
        /// </summary>
        /// <param name="offset"></param>
        private void touchChange(int offset)
        {
            // A press records its start time and clears touchStepped, so OnUpdate can tell a tap
            // from a hold. Pre passes +1 and Next passes -1.
            touchTime = Time.time;
            touchIng = true;
            touchStepped = false;
            touchOffset = offset;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!touchIng)
            {
                return;
            }
            // While the button is held, one step fires on the first frame at or after 0.2 s, and
            // the timer restarts. Holding for 0.5 s therefore gives two steps, and touchStepped
            // stops the release from adding a third.
            if (Time.time - touchTime >= changeTime)
            {
                GuideIndex += touchOffset;
                touchTime = Time.time;
                touchStepped = true;
            }
        }

        /// <summary>
        /// 刷新刻度显示
        /// </summary>
        private void changeGuideIndex()
        {
            // For example, index -30 shows "-0.15".
            timeText.text = (difftime * GuideIndex / 1000f).ToString();
            // oneDis is in px per ms, so each 5 ms step moves the scale 4 px. Index 0
            // puts it at x = 960.
            guideItem.x = 960f - guideIndex * oneDis * difftime;
        }

        /// <summary>
        /// 计算每毫秒的距离
        /// </summary>
        private void getChangeDistance()
        {
            // 1920 px over a 2400 ms clip gives 0.8 px per ms. This must match the 2.4 s tween
            // in start().
            oneDis = 1920f / musicLenth;
        }

        private void start()
        {
            // The 1920 px move over 2.4 s runs at 0.8 px per ms, the same rate oneDis uses, so a
            // scale offset in ms matches the marker's travel.
            flyItem.TweenMoveX(0f, 2.4f).SetEase(Ease.Linear).OnComplete(moveComplete);
        }

        private void enter()
        {
            moveComplete();
        }

        /// <summary>
        /// 移动结束，重新开始
        /// </summary>
        private void moveComplete()
        {
            // The marker jumps back to the right edge and the sound restarts together, so every
            // pass starts in step with the clip.
            flyItem.x = 1920f;
            AppMain.Inst.SoundMgr.PlayBackGroundById(99, false, true);
            start();
        }

        /// <summary>
        /// 点击区域
        /// </summary>
        private void onClickFrame()
        {
            // Copies the marker's x at the moment of the touch, so the stamp shows how far the
            // touch landed from the beat.
            showItem.x = flyItem.x;
            showTrans.Play();
            Debug.Log(AppMain.Inst.SoundMgr.GetBGPlayTime() + "   soundTime");
        }
    }
}

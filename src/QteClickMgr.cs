/*
 * Turns left and right presses and releases into note hits and ship-role animations. A press
 * records its time and asks QteModelMgr for the clickable element on that side. It then either
 * starts that element according to its click type or, with no element, plays a plain attack. Hold
 * elements also join longModels and set the side's long flag, which changes what a tap on the
 * other side plays. A release clears that side's flag and ends the holds bound to it; the first
 * remaining hold then drives the animation, or the role is reset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class QteClickMgr
    {
        private bool leftTouching;

        private bool rightTouching;

        /// <summary>
        /// Press times from Time.time, compared by TwoTouch; -1 until the first press.
        /// </summary>
        private float leftTouchTime = -1;
        private float rightTouchTime = -1;

        /// <summary>
        /// True while a hold started on that side is down; a tap on the other side then plays the
        /// combined attack instead of a single-side one.
        /// </summary>
        private bool leftLong;
        private bool rightLong;

        public const int LeftPos = 1;
        public const int RightPos = 2;
        /// <summary>
        /// Marks elements that accept a press on either side; TouchBegin and TouchEnd themselves
        /// only handle 1 and 2.
        /// </summary>
        public const int TwoPos = 3;

        /// <summary>
        /// Click types come from the element config and are also handed to the ship role as
        /// CurClickType and to EndAtacking.
        /// </summary>
        public const int ClickType_Left_Click = 1;
        public const int ClickType_Left_Clicking = 2;
        public const int ClickType_Right_Click = 3;
        public const int ClickType_Right_Clicking = 4;
        public const int ClickType_Two_Click = 5;
        public const int ClickType_Two_Clicking = 6;

        /// <summary>
        /// Holds currently in progress, in start order; null until the first hold.
        /// </summary>
        private List<QteMoveElementModel> longModels;

        private static QteClickMgr _inst;
        public static QteClickMgr Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new QteClickMgr();
                }
                return _inst;
            }
        }

        public void TouchEnd(int pos)
        {
            switch (pos)
            {
                case LeftPos:
                    leftTouchEnd();
                    break;
                case RightPos:
                    rightTouchEnd();
                    break;
            }
        }

        public void TouchBegin(int pos)
        {
            switch (pos)
            {
                case LeftPos:
                    leftTouch();
                    break;
                case RightPos:
                    rightTouch();
                    break;
            }
        }

        private void leftTouch()
        {
            leftTouching = true;
            // Touch state must be set before checkTouch, because TwoTouch reads it while the press
            // is handled.
            leftTouchTime = Time.time;
            checkTouch(LeftPos);
        }

        private void rightTouch()
        {
            rightTouching = true;
            rightTouchTime = Time.time;
            checkTouch(RightPos);
        }

        private void leftTouchEnd()
        {
            leftTouching = false;
            EndTouch(LeftPos);
        }

        private void rightTouchEnd()
        {
            rightTouching = false;
            EndTouch(RightPos);
        }

        private void checkTouch(int pos)
        {
            QteMoveElementModel cacheModel = GetEle(pos);

            if (null == cacheModel)
            {
                noElementFun(pos);
                return;
            }

            ElementFun(cacheModel, pos);

        }

        private void noElementFun(int pos)
        {
            // While any hold is in progress, a press with no element plays nothing, so the hold
            // animation keeps running.
            if (longModels != null && longModels.Count > 0) return;
            if (TwoTouch)
            {
                playRoleAction(ClickType_Two_Click);
            }
            else
            {
                // With clicked false, nothing plays if the other side is holding, rather than the
                // combined attack.
                switch (pos)
                {
                    case LeftPos:
                        playRoleAction(ClickType_Left_Click, false);
                        break;
                    case RightPos:
                        playRoleAction(ClickType_Right_Click, false);
                        break;
                }
            }
        }

        private void ElementFun(QteMoveElementModel model, int pos)
        {
            if (model.eleTemp.clickPos != pos && model.eleTemp.clickPos != TwoPos)
            {
                noElementFun(pos);
            }

            // Taps start the element and play one attack. Holds also set the long flag and join
            // longModels before the animation, because checkTwolongAct reads longModels to choose
            // a two-hand animation.
            switch (model.eleTemp.clickType)
            {
                case ClickType_Left_Click:  //左点击
                    playRoleAction(ClickType_Left_Click);
                    model.OnTouchBegin();
                    break;
                case ClickType_Left_Clicking:   //左长
                    leftLong = true;
                    model.OnTouchBegin();
                    AddLongModel(model);
                    playRoleAction(ClickType_Left_Clicking);
                    break;
                case ClickType_Right_Click:
                    playRoleAction(ClickType_Right_Click);
                    model.OnTouchBegin();
                    break;
                case ClickType_Right_Clicking:
                    rightLong = true;
                    model.OnTouchBegin();
                    AddLongModel(model);
                    playRoleAction(ClickType_Right_Clicking);
                    break;
                case ClickType_Two_Click:
                    // A two-side tap needs the second press within 0.1 s of the first; otherwise
                    // the element is not started and the press counts as an empty one on this
                    // side.
                    if (TwoTouch)
                    {
                        model.OnTouchBegin();
                        playRoleAction(ClickType_Two_Click);
                    }
                    else
                    {
                        noElementFun(pos);
                    }
                    break;
                case ClickType_Two_Clicking:
                    if (TwoTouch)
                    {
                        // Sets both long flags but adds only one entry to longModels.
                        leftLong = true;
                        rightLong = true;
                        model.OnTouchBegin();
                        AddLongModel(model);
                        playRoleAction(ClickType_Two_Clicking);
                    }
                    else
                    {
                        noElementFun(pos);
                    }
                    break;
            }
        }

        public void EndTouch(int pos)
        {

            // Only the released side's flag is cleared; the other side's hold stays active.
            if (leftLong && pos == LeftPos)
            {
                leftLong = false;
            }

            if (rightLong && pos == RightPos)
            {
                rightLong = false;
            }

            checkLongModelsEnd(pos);
        }

        private void AddLongModel(QteMoveElementModel model)
        {
            if (null == longModels)
            {
                longModels = new List<QteMoveElementModel>();
            }
            longModels.Add(model);
        }

        private void checkLongModelsEnd(int pos)
        {
            if (null == longModels || longModels.Count == 0)
            {
                // With no holds in progress, a release simply resets the role.
                BuyuManager.Inst.shiproleModel.SetToDefault();
                return;
            }

            QteMoveElementModel model = null;

            // Each hold bound to the released side, or to both sides, is ended and removed; i--
            // keeps the index on the element that slid into the freed slot. Example: with holds
            // bound to left and right, a left release leaves only the right one, whose click type
            // then replays its animation.
            for (int i = 0; i < longModels.Count; i++)
            {
                model = endLong(longModels[i], pos);
                if (null != model)
                {
                    longModels.Remove(model);
                    i--;
                }
            }

            if (longModels.Count != 0)
            {
                Debug.Log("还有长按元素 ");
                playRoleAction(longModels[0].eleTemp.clickType);
            }
            else
            {
                Debug.Log("没有长按");
                BuyuManager.Inst.shiproleModel.EndAtacking(-1);
            }

        }

        public void CompleteRemove(QteMoveElementModel model)
        {
            // Removes a hold without a release, matching by GameObject instance id and dropping
            // only the first match. When it was the last hold, the role's attack ends with that
            // model's click type; the long flags are left as they are.
            if (null == longModels || longModels.Count == 0) return;

            for (int i = 0; i < longModels.Count; i++)
            {
                if (longModels[i].gameObject.GetInstanceID().Equals(model.gameObject.GetInstanceID()))
                {
                    longModels.RemoveAt(i);
                    break;
                }
            }

            if (longModels.Count == 0)
            {
                BuyuManager.Inst.shiproleModel.EndAtacking(model.eleTemp.clickType);
            }
        }

        private QteMoveElementModel endLong(QteMoveElementModel model, int pos)
        {
            if (model.eleTemp.clickPos != pos && model.eleTemp.clickPos != TwoPos)
            {
                return null;
            }
            // OnTouchEnd is sent only while the element is still in use, but the role's attack for
            // its click type ends either way; the returned model tells the caller to remove it.
            if (model.UseFlag)
            {
                model.OnTouchEnd();
            }
            BuyuManager.Inst.shiproleModel.EndAtacking(model.eleTemp.clickType);
            return model;
        }

        // 播放角色动画
        private void playRoleAction(int type, bool clicked = true)
        {
            // CurClickType is set before any animation is chosen, including for the empty presses
            // from noElementFun.
            BuyuManager.Inst.shiproleModel.CurClickType = type;
            switch (type)
            {
                case ClickType_Left_Click:
                    checkClickAct(LeftPos, clicked);
                    break;
                case ClickType_Left_Clicking:
                    checkTwolongAct(ClickType_Left_Clicking);
                    break;
                case ClickType_Right_Click:
                    checkClickAct(RightPos, clicked);
                    break;
                case ClickType_Right_Clicking:
                    checkTwolongAct(ClickType_Right_Clicking);
                    break;
                case ClickType_Two_Click:
                    BuyuManager.Inst.shiproleModel.PlayTwoAttack();
                    break;
                case ClickType_Two_Clicking:
                    BuyuManager.Inst.shiproleModel.PlayTwoAttacking(true, 0);
                    break;
            }
        }

        private void checkClickAct(int pos, bool clicked = true)
        {
            switch (pos)
            {
                case LeftPos:
                    // A tap while the other side holds plays the combined attacking animation,
                    // passing 1 for a left tap and 2 for a right tap; with clicked false nothing
                    // plays.
                    if (rightLong)
                    {
                        if (clicked)
                        {
                            BuyuManager.Inst.shiproleModel.PlayTwoAttacking(false, 1);
                        }
                    }
                    else
                    {
                        BuyuManager.Inst.shiproleModel.PlayLeftAttack();
                    }
                    break;
                case RightPos:
                    if (leftLong)
                    {
                        if (clicked)
                        {
                            BuyuManager.Inst.shiproleModel.PlayTwoAttacking(false, 2);
                        }
                    }
                    else
                    {
                        BuyuManager.Inst.shiproleModel.PlayRightAttack();
                    }
                    break;
            }
        }

        private void checkTwolongAct(int type)
        {
            // Both sides touching, with a left hold and a right hold registered, switches to the
            // two-hand hold animation; otherwise the single-side hold plays.
            if (checkTwoClickingAct())
            {
                BuyuManager.Inst.shiproleModel.PlayTwoAttacking(true, 0);
                return;
            }

            switch (type)
            {
                case ClickType_Left_Clicking:
                    BuyuManager.Inst.shiproleModel.PlayLeftAttacking(true);
                    break;
                case ClickType_Right_Clicking:
                    BuyuManager.Inst.shiproleModel.PlayRightAttacking(true);
                    break;
            }
        }

        private bool checkTwoClickingAct()
        {
            if (leftTouching && rightTouching)
            {
                bool hasLeft = false;
                bool hasRight = false;

                // longModels is not null here, because every path into checkTwolongAct comes after
                // a hold was added or while some remain. Two-side hold elements count as neither
                // left nor right.
                foreach (var data in longModels)
                {
                    if (data.eleTemp.clickType == ClickType_Left_Clicking)
                    {
                        hasLeft = true;
                    }

                    if (data.eleTemp.clickType == ClickType_Right_Clicking)
                    {
                        hasRight = true;
                    }
                }

                if (hasRight && hasLeft)
                {
                    return true;
                }
            }
            return false;
        }

        // 获取可点击的元素
        // 1 根据距离 获取最近的那个
        private QteMoveElementModel GetEle(int pos)
        {
            // QteModelMgr picks the in-use element furthest along its timeCurve; null means
            // nothing to press on this side.
            return QteModelMgr.GetCanClickModel(pos);
        }

        #region 公共函数
        public bool IsLine(BuyuElementTemp temp)
        {
            // Same test QteModelMgr uses to put elements in the line pool; two-side holds are not
            // included.
            if (temp.clickType == ClickType_Left_Clicking || temp.clickType == ClickType_Right_Clicking)
            {
                return true;
            }
            return false;
        }

        #endregion

        public bool TwoTouch
        {
            get
            {
                if (!leftTouching || !rightTouching)
                {
                    return false;
                }

                // Both presses must be within 0.1 s of now. With left at 5.00 and right at 5.06,
                // handling the right press at 5.06 gives true; a right press at 5.20 gives false.
                if (Time.time - leftTouchTime <= 0.1f &&
                    Time.time - rightTouchTime <= 0.1f)
                {
                    return true;
                }

                return false;
            }
        }
    }
}

/*
 * Labels a handbook goal. SetData builds the label from a fixed word and the given date.
 * DateTime.MinValue means the goal has not been reached yet, which hides the date and shows a "not
 * yet successful" text. Any other date is shown in the long date pattern, next to a "first
 * success" text.
 */
using FairyGUI;
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 家园手册标签
    /// </summary>
    public class HomeHandTag : GComponent
    {
        /// <summary>
        /// 时间文本
        /// </summary>
        private GTextField timeText;

        /// <summary>
        /// 描述文本
        /// </summary>
        private GTextField descText;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            timeText = this.GetChild("timeText").asTextField;
            descText = this.GetChild("descText").asTextField;
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="time">时间</param>
        public void SetData(int type, DateTime time)
        {
            var str = string.Empty;

            #region 字符串处理

            str = "aaaaa";

            #endregion

            // MinValue is the sentinel for "never achieved", so callers pass it rather than null.
            if (time == DateTime.MinValue)
            {
                timeText.visible = false;
                descText.text = str + "尚未成功";
                return;
            }

            timeText.visible = true;
            // "D" is the long date pattern of the current culture.
            timeText.text = time.ToString("D");
            descText.text = "第一次" + str + "成功";
        }
    }
}

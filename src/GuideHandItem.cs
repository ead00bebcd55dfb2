/*
 * Animates a guide hand with three transitions looked up by name. A single click plays once and
 * then returns to the idle loop, while the "clicking" loop runs until EndPlayClicking stops it and
 * restarts idle. GuidePanel registers this class for its HandItem package item and drives each
 * hand from guide step codes.
 */
using FairyGUI;
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 引导的手的操作
    /// </summary>
    public class GuideHandItem : GComponent
    {
        /// <summary>
        /// 闲置动画
        /// </summary>
        private Transition idleT;

        /// <summary>
        /// 点击变化动画
        /// </summary>
        private Transition clickT;

        /// <summary>
        /// 点击中动画
        /// </summary>
        private Transition clickingT;
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            idleT = GetTransition("idle");
            clickT = GetTransition("click");
            clickingT = GetTransition("clicking");
        }

        /// <summary>
        /// 点击
        /// </summary>
        public void PlayClick()
        {
            if (idleT.playing)
            {
                idleT.Stop();
            }
            // The click plays once; its completion callback restarts the idle loop.
            clickT.Play(PlayIdle);
        }

        /// <summary>
        /// 播放闲置动画
        /// </summary>
        public void PlayIdle()
        {
            // Int32.MaxValue repeats with no delay loops the idle animation for as long as the
            // hand is shown.
            idleT.Play(Int32.MaxValue, 0, null);
        }

        /// <summary>
        /// 播放点击持续动画
        /// </summary>
        public void PlayClicking()
        {
            if (idleT.playing)
            {
                idleT.Stop();
            }
            clickingT.Play(Int32.MaxValue, 0, null);
        }

        /// <summary>
        /// 迅速结束点击动画，播放闲置动画
        /// </summary>
        public void EndPlayClicking()
        {
            // Cuts the loop off immediately instead of letting the current cycle finish.
            clickingT.Stop();
            PlayIdle();
        }
    }
}

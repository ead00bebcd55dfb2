/*
 * Overlays timed guide hints during a guided fishing round. OnShown loads every GuideConfig entry
 * into guideList. Start() then stamps a start time, and each OnUpdate fires at most one entry
 * whose configured time has passed, removing it from the list. An entry's func codes are applied
 * in order: codes up to 10 switch controller c1's page and show the entry's text, and codes 11 to
 * 16 drive the two hand animations.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 指引页
    /// </summary>
    public class GuidePanel : BasePanel
    {
        /// <summary>
        /// 控制点击页
        /// </summary>
        private Controller c1;

        /// <summary>
        /// 指引列表
        /// </summary>
        private List<GuideTemp> guideList;

        /// <summary>
        /// 开始时间
        /// </summary>
        private float startTime;

        /// <summary>
        /// 检验开关
        /// </summary>
        private bool checkFlag;

        private GuideHandItem leftHand;
        private GuideHandItem rightHand;

        /// <summary>
        /// 指引文本
        /// </summary>
        private GButton tipText;

        public GuidePanel()
        {
            PanelName = "GuidePanel";
            pkgName = "Guide";
            objName = "GuidePanel";
            CreateUI();
        }


        protected override void OnInit()
        {
            base.OnInit();
            this.contentPane.MakeFullScreen();
            // The overlay takes no touches, so input reaches the game beneath it.
            this.contentPane.touchable = false;
            c1 = this.contentPane.GetController("c1");
            // These casts return a GuideHandItem only if the HandItem extension registered in
            // setItemExtension was in effect when the package objects were built; otherwise they
            // return null.
            leftHand = this.contentPane.GetChild("leftHand").asCom as GuideHandItem;
            rightHand = this.contentPane.GetChild("rightHand").asCom as GuideHandItem;
            tipText = this.contentPane.GetChild("tipText").asButton;
        }

        protected override void setItemExtension()
        {
            base.setItemExtension();
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HandItem"), typeof(GuideHandItem));
        }

        protected override void OnShown()
        {
            base.OnShown();
            GameConst.isGuide = true;
            c1.selectedIndex = 0;

 
            // The list is rebuilt on every show, so hints that were consumed earlier are available
            // again.
            buildList();

            UIUtils.ShowOVerScreenPanelByIndex(4);
        }

        protected override void OnHide()
        {
            base.OnHide();
            UIUtils.HideOverScreenPanel();
        }

        /// <summary>
        /// 构建列表
        /// </summary>
        private void buildList()
        {
            guideList = new List<GuideTemp>();
            var keys = AppMain.Inst.ConfigMgr.GuideConfig.Keys();
            foreach (var key in keys)
            {
                guideList.Add(AppMain.Inst.ConfigMgr.GuideConfig.Get(key));
            }
            Debug.Log(guideList);
        }

        /// <summary>
        /// 开始检测
        /// </summary>
        public void Start()
        {
            // Until Start is called, checkFlag stays false and OnUpdate checks nothing.
            startTime = Time.time;
            checkFlag = true;
        }
        protected override void OnUpdate()
        {
            if (!checkFlag)
            {
                return;
            }

            checkNext();
        }
        /// <summary>
        /// 检测下一个
        /// </summary>
        private void checkNext()
        {
            if (guideList.Count == 0)
            {
                return;
            }

            var time = 0f;
            // Entries are scanned in list order, not sorted by time. The first due entry fires and
            // the scan stops, so two entries that fall due together fire on successive frames.
            for (var i = 0; i < guideList.Count; i++)
            {
                // The configured time is a string in seconds with a decimal point, counted from
                // Start(). For example "2.5" fires once 2.5 s have passed. A value float.Parse
                // cannot read throws here on every frame.
                time = float.Parse(guideList[i].time, CultureInfo.InvariantCulture);
                if (Time.time - startTime >= time)
                {
                    doGuide(guideList[i]);
                    guideList.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        /// 做指引
        /// </summary>
        /// <param name="temp"></param>
        private void doGuide(GuideTemp temp)
        {
            for (var i = 0; i < temp.func.Length; i++)
            {
                guideStep(temp, temp.func[i]);
            }
        }

        /// <summary>
        /// 指引步骤
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="index"></param>
        private void guideStep(GuideTemp temp, int index)
        {
            // Every code of 10 or below is a c1 page index, and page 2 also lays out the arrows.
            // Codes above 16 do nothing.
            if (index <= 10)
            {
                c1.selectedIndex = index;

                if (index == 2)
                {
                    //设置用于范围指引的点
                    SetClickPointSeting();
                }
                tipText.text = temp.desc;
                return;
            }
            switch (index)
            {
                case 11:
                    leftHand.PlayClick();
                    break;
                case 12:
                    rightHand.PlayClick();
                    break;
                case 13:
                    leftHand.PlayClicking();
                    break;
                case 14:
                    leftHand.EndPlayClicking();
                    break;
                case 15:
                    rightHand.PlayClicking();
                    break;
                case 16:
                    rightHand.EndPlayClicking();
                    break;
            }
        }

        /// <summary>
        /// 设置点击点的设置
        /// </summary>
        private void SetClickPointSeting()
        {
            var panel = AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel");
            panel.ShowHitPoint();
            var pointA = panel.PointUp.xy;
            var pointB = panel.PointDown.xy;
            var imgA = contentPane.GetChild("JiantouA").asCom;
            var imgB = contentPane.GetChild("JiantouB").asCom;
            var lineA = contentPane.GetChild("lineA").asImage;
            var lineB = contentPane.GetChild("lineB").asImage;
            var lineC = contentPane.GetChild("lineC").asImage;
            // Each arrow sits 300 px right of its hit point.
            imgA.SetXY(pointA.x + 300,pointA.y);
            imgB.SetXY(pointB.x + 300,pointB.y);
            lineA.SetXY(pointA.x,pointB.y - lineA.height - 41);
            // The three lines stack between and around the two points with 41 px gaps. With
            // PointUp at y 600 and PointDown at y 300, lineB spans y 341 to 557 (height 216) and
            // lineC starts at 641. The height is positive only when PointUp's y exceeds
            // PointDown's by more than 84.
            lineB.height = pointA.y - pointB.y - 84;
            lineB.SetXY(pointA.x,pointB.y + 41);
            lineC.SetXY(pointA.x,pointA.y + 41);

        }
    }
}

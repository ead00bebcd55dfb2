using FairyGUI;
using System;
using System.Linq;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 手册界面
    /// </summary>
    public class HandBookCom : GComponent
    {
        /// <summary>
        /// 图片Loader
        /// </summary>
        private GLoader imgLoader;

        /// <summary>
        /// 最大图片Loader
        /// </summary>
        private GLoader maxLoader;

        /// <summary>
        /// 最小图片Loader
        /// </summary>
        private GLoader minLoader;

        /// <summary>
        /// 捕鱼Tag
        /// </summary>
        private HomeHandTag buyuTag;

        /// <summary>
        /// 孕育Tag
        /// </summary>
        private HomeHandTag yunyuTag;

        /// <summary>
        /// 全满足
        /// </summary>
        private HomeHandTag allTag;

        /// <summary>
        /// 名字文本
        /// </summary>
        private GTextField nameText;

        /// <summary>
        /// 长度文本
        /// </summary>
        private GTextField lenText;

        /// <summary>
        /// 描述文本
        /// </summary>
        private GTextField descText;

        /// <summary>
        /// 上个btn
        /// </summary>
        private GComponent preBtn;

        /// <summary>
        /// 下个btn
        /// </summary>
        private GComponent nextBtn;

        /// <summary>
        /// 当前index
        /// </summary>
        private int curIndex;

        /// <summary>
        /// 遮罩图
        /// </summary>
        private GGraph mask;

        /// <summary>
        /// The component opens on the first handbook entry. If the list is empty, nothing is shown.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            imgLoader = this.GetChild("imgLoader").asLoader;
            nameText = GetChild("nameText").asTextField;
            lenText = GetChild("lenText").asTextField;
            descText = GetChild("descText").asTextField;
            maxLoader = GetChild("maxLoader").asLoader;
            minLoader = GetChild("minLoader").asLoader;
            buyuTag = GetChild("buyuTag").asCom as HomeHandTag;
            yunyuTag = GetChild("yunyuTag").asCom as HomeHandTag;
            allTag = GetChild("allTag").asCom as HomeHandTag;
            mask = GetChild("maskGraph").asGraph;
            mask.onClick.Add(clickMask);

            preBtn = GetChild("preBtn").asCom;
            nextBtn = GetChild("nextBtn").asCom;

            preBtn.onClick.Add(clickPreBtn);
            nextBtn.onClick.Add(clickNextBtn);

            showByIndex(0);
        }

        /// <summary>
        /// 点击上一个btn
        /// </summary>
        private void clickPreBtn()
        {
            showByIndex(curIndex - 1);
        }

        /// <summary>
        /// 点击下一个
        /// </summary>
        private void clickNextBtn()
        {
            showByIndex(curIndex + 1);
        }

        /// <summary>
        /// 根据序号进行展示
        /// </summary>
        /// <param name="index"></param>
        private void showByIndex(int index)
        {
            // Indexes out of range are ignored, so Pre and Next stop at both ends instead of
            // wrapping.
            if (index < 0 || index >= GlobalData.Player.HomeData.HandBookList.Count)
            {
                return;
            }
            curIndex = index;

            SetData(GlobalData.Player.HomeData.HandBookList[curIndex]);
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="data"></param>
        public void SetData(HandBookData data)
        {
            // The record's fish is the one whose songs hold its bgm id.
            var fishes = AppMain.Inst.ConfigMgr.FishConfig;
            var fish = fishes.Get(fishes.Keys().First(id => fishes.Get(id).fishingBgmId.Contains(data.bgmId)));
            imgLoader.url = "Image/FishHead/" + fish.icon;
            nameText.text = fish.name;
            lenText.text = fish.length.ToString();
            descText.text = fish.desc;
            // The fish at its smallest and largest size; scale is in thousandths.
            minLoader.url = imgLoader.url;
            minLoader.SetScale(fish.scale[0] / 1000f, fish.scale[0] / 1000f);
            maxLoader.url = imgLoader.url;
            maxLoader.SetScale(fish.scale[1] / 1000f, fish.scale[1] / 1000f);
            // The record keeps no date for the tags' time: a tag shows only whether its goal is met.
            buyuTag.visible = data.maxScore > 0;
            allTag.visible = data.isFullCombo;
            yunyuTag.visible = false;
        }

        /// <summary>
        /// 点击遮罩
        /// </summary>
        private void clickMask()
        {
            // Tapping the mask only hides the component; the current index is kept.
            visible = false;
        }
    }
}

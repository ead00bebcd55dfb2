/*
 * Static helpers shared by the panels: menu page switching for overlay screens, Qte and Buyu score
 * math, a backdrop that reports clicks, restarting or entering play through BuyuManager, fish and
 * ship-skin purchases, tempo-matched transition speed, Spine bone to UI coordinates, and fade
 * tweens. The overlay helpers share overScreenPanelCount. StopBuyu saves the panel, fish id and
 * difficulty in static fields that the parameterless EnterBuyu reads after the loading panel
 * finishes. Purchases run in two steps: a message dialog with filled-in text, then a callback that
 * checks money, charges it and refreshes an existing view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity;
using Spine;
using FairyGUI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;

namespace Game
{
    public class UIUtils
    {
        //鱼的id
        static int restartFishId;
        static int buyuHard;
        static float gameSpeed;
        //关闭的面板
        static BasePanel panel;

        /// <summary>
        /// Overlay pages opened by the Show methods and not yet closed by HideOverScreenPanel. The
        /// menu returns to page 0 only when this drops back to exactly zero, so each hide has to
        /// match an earlier show.
        /// </summary>
        static int overScreenPanelCount = 0;

        public static void ShowOVerScreenPanelByIndex(int index)
        {
            AppMain.Inst.ViewMgr.GetView<MenuPanel>(ViewName.MenuPanel).ChangePage(index);
            overScreenPanelCount++;
        }

        public static void ShowOverScreenPanelAllHide()
        {
            AppMain.Inst.SoundMgr.PlayEffectById(15);
            AppMain.Inst.ViewMgr.GetView<MenuPanel>(ViewName.MenuPanel).ChangePage(2);
            overScreenPanelCount++;
        }

        public static void ShowOverScreenPanel()
        {
            // The sound plays only once MainScene has been created; the page change and count
            // happen either way.
            if (AppMain.Inst.ViewMgr.CheckViewCreated(ViewName.MainScene))
            {
                AppMain.Inst.SoundMgr.PlayEffectById(15);
            }
            AppMain.Inst.ViewMgr.GetView<MenuPanel>(ViewName.MenuPanel).ChangePage(1);
            overScreenPanelCount++;
        }

        public static void HideOverScreenPanel()
        {
            if (AppMain.Inst.ViewMgr.CheckViewCreated(ViewName.MainScene))
            {
                AppMain.Inst.SoundMgr.PlayEffectById(16);
            }
            overScreenPanelCount--;
            // Example: two overlays opened give 2; the first hide leaves 1 and keeps the page, the
            // second reaches 0, returns the menu to page 0 and restarts background music if
            // MainScene exists.
            if (overScreenPanelCount == 0)
            {
                AppMain.Inst.ViewMgr.GetView<MenuPanel>(ViewName.MenuPanel).ChangePage(0);
                if (AppMain.Inst.ViewMgr.CheckViewCreated(ViewName.MainScene))
                {
                    AppMain.Inst.SoundMgr.PlayBackGroundById(8);
                }
            }
        }


        /// <summary>
        /// Each of count hits earns 200 plus 10% of 200 for every full ScoreConstNum hits before
        /// it, using integer division. With ScoreConstNum 5 and count 7, hits 0 to 4 give 200 each
        /// and hits 5 and 6 give 220 each, for a total of 1440. A count of 0 or less returns 0.
        /// </summary>
        public static int CalcQteScore(int count)
        {
            int orginScore = 200;
            int allScore = 0;
            for (int i = 0; i < count; i++)
            {
                allScore = allScore + orginScore + orginScore * (i / QteScoreMgr.ScoreConstNum) / 10;
            }
            return allScore;
        }

        /// <summary>
        /// An entry of length 0 counts 1; any other counts 2 plus length / timeDiffConst rounded
        /// up, so length 300 with timeDiffConst 100 adds 5. An empty list gives 0.
        /// </summary>
        public static int CalcBuyuAllCount(List<BuyuBeatData> datas, int timeDiffConst)
        {
            int result = 0;
            foreach (var item in datas)
            {
                if (item.length == 0)
                {
                    result = result + 1;
                }
                else
                {
                    result = result + 2 + Mathf.CeilToInt(item.length / timeDiffConst);
                }
            }
            return result;
        }

        /// <summary>
        /// Grades sc as a share of all: 1 or more is sss, from 0.9 s, from 0.7 a, else b, so 85 of
        /// 100 is a. With all at 0 the float division gives infinity for sc above 0 (sss) and NaN
        /// for sc 0, which fails every test and returns b.
        /// </summary>
        public static string CalcQteScoreLevel(int sc, int all)
        {
            float result = (float)sc / all;
            if (result >= 1)
            {
                return "sss";
            }
            if (result >= 0.9f)
            {
                return "s";
            }
            if (result >= 0.7f)
            {
                return "a";
            }
            return "b";

        }

        //创建一个通用蒙版
        public static void AddMask(GComponent view, EventCallback0 cb)
        {
            // A 3000-unit square centred on the view; a 1920x1080 view puts it at (-540, -960), so
            // it reaches well past the view on every side.
            float rectWidth = 3000;
            GGraph gra = new GGraph();
            gra.xy = new Vector2(-(rectWidth - view.width) / 2, -(rectWidth - view.height) / 2);
            // Line size 0 draws no border; the fill is a half-transparent dark gray.
            gra.DrawRect(rectWidth, rectWidth, 0, Color.black, new Color(0.2f, 0.2f, 0.2f, 0.5f));
            // Index 0 plus sortingOrder -1 keep it beneath the view's other children, so the
            // content stays drawn above it and cb gets clicks on the backdrop.
            view.AddChildAt(gra, 0);
            gra.sortingOrder = -1;
            gra.onClick.Add(cb);
        }

        public static void StopBuyu(BasePanel p)
        {
            TakingDataRoot.Inst.FaileBuyu(BuyuManager.Inst.FishId,BuyuManager.Inst.hard,1);
            // Panel, fish id and difficulty are copied into static fields before BuyuExit, because
            // EnterBuyu runs later as the loading panel's callback and takes no arguments.
            panel = p;
            AppMain.Inst.SoundMgr.StopBackGround();
            restartFishId = BuyuManager.Inst.FishId;
            buyuHard = BuyuManager.Inst.hard;
            gameSpeed = BuyuManager.Inst.gameSpeed;
            BuyuManager.Inst.BuyuExit();
            // Resets the global time scale to 1 before loading, so time-scaled updates run at
            // normal speed again.
            Time.timeScale = 1;
            AppMain.Inst.ViewMgr.GetView<LoadingPanel>(ViewName.LoadingPanel).ShowLoading(EnterBuyu);
        }

        /// <summary>
        /// Loading callback from StopBuyu: disposes the saved panel if one was given, then starts
        /// again with the saved fish and difficulty.
        /// </summary>
        static void EnterBuyu()
        {
            if (panel != null)
            {
                panel.Dispose();
            }

            BuyuManager.Inst.FishId = restartFishId;
            BuyuManager.Inst.hard = buyuHard;
            BuyuManager.Inst.Init();
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>(ViewName.BuyuPanel).Show();
        }

        /// <summary>
        /// Same start as the restart path but with explicit values; FishId and hard are set before
        /// Init is called.
        /// </summary>
        public static void EnterBuyu(int fishid, int hard)
        {
            BuyuManager.Inst.FishId = fishid;
            BuyuManager.Inst.hard = hard;
            BuyuManager.Inst.Init();
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>(ViewName.BuyuPanel).Show();
        }

        /// <summary>
        /// First step of a purchase: $ becomes the price and # the fish name, and BuyFishCb with
        /// fishid is handed to the message dialog.
        /// </summary>
        public static void BuyFish(int fishid, int price)
        {
            var str = AppMain.Inst.ConfigMgr.CNConfig.Get(35).word;
            str = str.Replace("$", price.ToString());
            str = str.Replace("#", AppMain.Inst.ConfigMgr.FishConfig.Get(fishid).name);
            ShowMsgDialog.CreateMsgDialog(str, BuyFishCb, fishid);
        }

        static void BuyFishCb(object fishid)
        {
            // The id comes back boxed as object and must be an int for this cast.
            int fid = (int)fishid;
            // The charge is openNeed from the fish config; the price argument only fills the
            // dialog text.
            int allPrice = AppMain.Inst.ConfigMgr.FishConfig.Get(fid).openNeed;
            // Too little money shows a tip and changes nothing.
            if (GlobalData.Player.Money < allPrice)
            {
                ShowTipDialog.CreateTipDialog(AppMain.Inst.ConfigMgr.CNConfig.Get(32).word);
                return;
            }
            TakingDataRoot.Inst.BuyFish(fid, allPrice);
            GlobalData.Player.AddMoney(-AppMain.Inst.ConfigMgr.FishConfig.Get(fid).openNeed);
            GlobalData.Player.AddFish(fid);
            // The selection panel is refreshed only if it already exists, so no view is created
            // here.
            if (AppMain.Inst.ViewMgr.CheckViewCreated(ViewName.SelectPanel))
            {
                AppMain.Inst.ViewMgr.GetView<SelectPanel>(ViewName.SelectPanel).RefreshItems();
                AppMain.Inst.ViewMgr.GetView<SelectPanel>(ViewName.SelectPanel).SetCur();
            }
        }

        /// <summary>
        /// Same two-step flow as BuyFish: $ becomes the price and BuySkinCb receives the id.
        /// </summary>
        public static void BuySkin(int id, int price)
        {
            var str = AppMain.Inst.ConfigMgr.CNConfig.Get(34).word;
            str = str.Replace("$", price.ToString());
            ShowMsgDialog.CreateMsgDialog(str, BuySkinCb, id);
        }
        static void BuySkinCb(object id)
        {
            int fid = (int)id;
            var shipInfo = AppMain.Inst.ConfigMgr.ShipConfig.Get(fid);
            int allPrice = shipInfo.money;
            if (GlobalData.Player.Money < allPrice)
            {
                ShowTipDialog.CreateTipDialog(AppMain.Inst.ConfigMgr.CNConfig.Get(32).word);
                return;
            }
            TakingDataRoot.Inst.BuyShipSkin(fid, allPrice);
            var str = AppMain.Inst.ConfigMgr.CNConfig.Get(40).word;
            str = str.Replace("$", shipInfo.name);
            ShowRewardDialog.CreateRewardDialog(str);
            GlobalData.Player.AddMoney(-allPrice);
            GlobalData.Player.AddShip(fid);
            // The bought ship becomes the current one once HasShip confirms it was added.
            if (GlobalData.Player.HasShip(fid))
            {
                GlobalData.Player.ShipId = fid;
            }
            if (AppMain.Inst.ViewMgr.CheckViewCreated(ViewName.ShipSkinPanel))
            {
                AppMain.Inst.ViewMgr.GetView<ShipSkinPanel>(ViewName.ShipSkinPanel).Refresh();
            }
        }

        public static void ChangeTransSpeed(Transition t, int fishid)
        {
            // Only the first BGM id listed for the fish sets the speed.
            FishingBgmTemp bgmTemp = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(AppMain.Inst.ConfigMgr.FishConfig.Get(fishid).fishingBgmId[0]);
            float bpm = float.Parse(bgmTemp.musicBPM, CultureInfo.InvariantCulture);
            // 120 BPM plays at normal speed and 150 BPM at 1.25x. musicBPM must parse as a float
            // with a decimal point.
            t.timeScale = bpm / 120;
        }

        //获取骨骼点至UI坐标
        public static Vector2 GetBoneInUIPoint(SkeletonAnimation Anim,string bonename)
        {
            Bone bone = Anim.skeleton.FindBone(bonename);
            //骨骼点从角色坐标空间变置世界坐标空间
            Vector3 worldPos = Anim.transform.TransformPoint(new Vector3(bone.worldX, bone.worldY, -85));
            //世界坐标转换成屏幕坐标
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            //由于fgui坐标原点是左上角,所以需要转换下坐标
            screenPos.y = Screen.height - screenPos.y;
            //这个坐标系和fgui坐标系远点位置不同,需要继续转换下
            return GRoot.inst.GlobalToLocal(screenPos);
        }

        //面板打开动画
        public static void ShowPanelAnim(BasePanel panel)
        {
            // The pivot is set to the centre, and alpha tweens from 0 to 1 over 0.25 seconds. The
            // getter always returns 0, so the fade restarts from transparent whatever the current
            // alpha; unlike the dialog tweens it follows Time.timeScale.
            panel.contentPane.pivot = Vector2.one / 2;
            panel.contentPane.alpha = 0f;
            var t = DOTween.To(() =>
            {
                return 0f;
            }, (val) =>
            {
                panel.contentPane.alpha = val;
            }, 1f, 0.25f);
        }

        //面板关闭动画
        public static void HidePanelAnim(BasePanel panel)
        {
            var t = DOTween.To(() =>
            {
                return 1f;
            }, (val) =>
            {
                panel.contentPane.alpha = val;
            }, 0f, 0.25f);
            // HideImmediately runs only after the fade-out, so the panel stays visible for those
            // 0.25 seconds.
            t.OnComplete(panel.HideImmediately);
        }

        //弹窗打开动画
        public static void ShowDialogAnim(GComponent view)
        {
            float animDuring = 0.25f;
            view.alpha = 0f;
            var t = DOTween.To(() =>
            {
                return 0f;
            }, (val) =>
            {
                view.alpha = val;
            }, 1f, animDuring);
            // restY is captured first so the elastic drop ends at the view's current y; a y of 300
            // starts the drop at 180.
            float restY = view.y;
            var t2 = DOTween.To(() =>
            {
                return restY - 120;
            }, (val) =>
            {
                view.y = val;
            }, restY, animDuring);
            t2.SetEase(Ease.OutElastic);
            // Both tweens ignore Time.timeScale, so dialogs still animate when it is 0.
            t.SetUpdate(true);
            t2.SetUpdate(true);
        }

        //弹窗关闭动画
        public static void HideDialogAnim(GComponent view, TweenCallback cb = null)
        {
            // Fades alpha only and leaves y alone; cb, when given, runs after the fade.
            var t = DOTween.To(() =>
            {
                return 1f;
            }, (val) =>
            {
                view.alpha = val;
            }, 0f, 0.25f);
            // Runs while Time.timeScale is 0, as the show animation does.
            t.SetUpdate(true);
            if(cb != null)
            {
                t.OnComplete(cb);
            }
        }




    }
}

/*
 * Runs the fishing battle screen. It wires the touch masks and the S and K keys to left and right
 * QTE input, and it listens for score, hit-point and click-range events. PlayFlowByIndex is a step
 * counter that schedules itself through one-shot timers, moving from the sky animation and fish
 * creation through the ready-go effect to showing the health bar and timer. Status popups come
 * from a pool that grows when every item is in use. Dispose removes the listeners and the pending
 * timer before the base disposal.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Game
{
    public class BuyuPanel : BasePanel
    {
        private BuyuHpBar hpbar;
        private GGraph leftClickMask;
        private GGraph rightClickMask;
        QuestTargetCom questTargetCom;

        BuyuTime buyuTime;

        public static float startTime;

        GTextField scoreText;
        GComponent readyCom;
        QteClickCountItem clickCountItem;

        List<QteStatusItem> statusItemList;

        Controller clickCon;

        public GComponent PointUp;
        public GComponent PointDown;

        /// <summary>
        /// These flags record whether S or K is held, so a held key sends only one touch-begin
        /// until it is released.
        /// </summary>
        private bool leftDown;
        private bool rightDown;
        /// <summary>
        /// Current step of the start sequence; PlayFlowByIndex reads it and then increments it, so
        /// each call runs the next step.
        /// </summary>
        private int flowIndex;

        public BuyuPanel()
        {
            PanelName = "BuyuPanel";
            pkgName = "Buyu";
            objName = "BuyuPanel";
            CreateUI();
        }
        protected override void OnInit()
        {
            base.OnInit();
            contentPane.MakeFullScreen();
            scoreText = contentPane.GetChild("scoreText").asTextField;
            scoreText.text = string.Empty;
            leftClickMask = contentPane.GetChild("qteLeftClickGraph").asGraph;
            leftClickMask.onTouchBegin.Add(onTouchBeginLeftMask);
            leftClickMask.onTouchEnd.Add(onTouchEndLeftMask);
            rightClickMask = contentPane.GetChild("qteRightClickGraph").asGraph;
            rightClickMask.onTouchBegin.Add(onTouchBeginRightMask);
            rightClickMask.onTouchEnd.Add(onTouchEndRightMask);
            clickCon = contentPane.GetController("c1");
            PointUp = contentPane.GetChild("pointUp").asCom;
            PointDown = contentPane.GetChild("pointDown").asCom;
            // The panel and the menu panel are both set to double scale here; showEffect later
            // sets each one to 1.5 and tweens it to 1.
            contentPane.pivot = new Vector2(0.5f, 0.5f);
            contentPane.scale = new Vector2(2f, 2f);
            AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel").contentPane.scale = new Vector2(2f, 2f);

            readyCom = contentPane.GetChild("ready").asCom;

            questTargetCom = contentPane.GetChild("n37").asCom as QuestTargetCom;
            questTargetCom.Refresh();

            buyuTime = contentPane.GetChild("n46").asCom as BuyuTime;
            hpbar = contentPane.GetChild("hpbar").asCom as BuyuHpBar;
            statusItemList = new List<QteStatusItem>();
            // InitEffect must run after statusItemList is created, since it adds the pre-created
            // status items to that list.
            InitEffect();
            clickCountItem = contentPane.GetChild("clickCountItem").asCom as QteClickCountItem;

            addListenner();

          
        }

        void addListenner()
        {
            GEventCenter<string>.Inst.AddEventListener("UpdateScore", updateScore);
            GEventCenter<string>.Inst.AddEventListener("ChangeHitPoint", changeHitPoint);
            GEventCenter<string>.Inst.AddEventListener("ChangeClickRange", changeClickRange);
        }
        void removeListenner()
        {
            GEventCenter<string>.Inst.RemoveEventListener("UpdateScore", updateScore);
            GEventCenter<string>.Inst.RemoveEventListener("ChangeHitPoint", changeHitPoint);
            GEventCenter<string>.Inst.RemoveEventListener("ChangeClickRange", changeClickRange);
        }

        protected override void setItemExtension()
        {
            base.setItemExtension();

            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("Base", "HpBar"), typeof(BuyuHpBar));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "PicCom"), typeof(BuyuPicCom));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "BunyuTime"), typeof(BuyuTime));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "QteEndShow"), typeof(QteEndShowCom));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "QuestTargetCom"), typeof(QuestTargetCom));
        }
        protected override void OnShown()
        {
            base.OnShown();
            // Passing null works because the handler ignores its event and only reads the
            // configured click range.
            changeClickRange(null);
            scoreText.text = "0";

            PlayFlowByIndex();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The keyboard is polled each frame so that S and K act as the left and right touch
            // masks.
            addKeyDown();

        }
        void addKeyDown()
        {
            // Key-down fires only when the key is not already flagged as held, while key-up always
            // sends the touch end and clears the flag.
            if (Input.GetKeyDown(KeyCode.S)&&!leftDown)
            {
                onTouchBeginLeftMask();
                leftDown = true;
            }
            if (Input.GetKeyDown(KeyCode.K)&&!rightDown)
            {
                onTouchBeginRightMask();
                rightDown = true;
            }
            if (Input.GetKeyUp(KeyCode.S))
            {
                onTouchEndLeftMask();
                leftDown = false;
            }
            if (Input.GetKeyUp(KeyCode.K))
            {
                onTouchEndRightMask();
                rightDown = false;
            }

        }
        void updateScore(GEvent e)
        {
            scoreText.text = BuyuManager.Inst.ScoreMgr.curScore.ToString();
        }
      
        public override void Dispose()
        {
            removeListenner();
            // The pending step timer is removed so no scheduled PlayFlowByIndex call runs after
            // the panel is gone.
            Timers.inst.Remove(PlayFlowByIndex);
            questTargetCom.Dispose();
            base.Dispose();
      
        }
        /// <summary>
        /// Each case schedules the next call with a one-shot timer, and flowIndex is incremented
        /// after the switch; for example, step 0 waits 1 second, step 2 waits 1.5 and step 3 waits
        /// 0.1. Step 5 waits timediff times 16, the same length the health bar fills over. From
        /// step 6 on no case matches, so the chain stops while flowIndex keeps counting.
        /// </summary>
        void PlayFlowByIndex(object obj=null)
        {
            switch(flowIndex)
            {
                case 0:
                    Timers.inst.Add(1, 1, PlayFlowByIndex);
                    break;
                case 1:
                    WeatherMgr.Inst.weatherCom.SkyAnim.PlayStart();
                    BuyuManager.Inst.CreateBigFish();
                    Timers.inst.Add(1, 1, PlayFlowByIndex);
                    break;
                case 2:
                    BuyuManager.Inst.CreatedAnim();
                    Timers.inst.Add(1.5f, 1, PlayFlowByIndex);
                    break;
                case 3:
                    BuyuManager.Inst.bigFishModel.transform.position = new Vector3(1800, BuyuManager.Inst.bigFishModel.transform.position.y, BuyuManager.Inst.bigFishModel.transform.position.z);
                    Timers.inst.Add(0.1f, 1, PlayFlowByIndex);
                    break;
                case 4:
                    BuyuManager.Inst.ReadyGo();
                    showEffect(this);
                    showEffect(AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel"));
                       AppMain.Inst.SoundMgr.PlayEffectById(27);
                    setHitPoint();
                    readyCom.visible = true;
                    readyCom.GetTransition("t1").Play(readyGoOver);
                    Timers.inst.Add(1, 1, PlayFlowByIndex);
                    break;
                case 5:
                    showBar();
                    
                    if (AppMain.Inst.ViewMgr.CheckViewCreated("GuidePanel"))
                    {
                        AppMain.Inst.ViewMgr.GetView<GuidePanel>("GuidePanel").Start();
                    }

                    // The timer runs for the time left from now until the manager's end time.
                    buyuTime.Play(BuyuManager.Inst.endTime - Time.time);
                    Timers.inst.Add(BuyuManager.Inst.timediff*16, 1, PlayFlowByIndex);
                
                    break;
            }
            flowIndex++;
        }
        void readyGoOver()
        {

            readyCom.visible = false;
        }
        void playPic()
        {
            // Creates a one-shot picture component centred on the root; BuyuPicCom removes and
            // disposes itself after its transition.
            BuyuPicCom picCom = UIPackage.CreateObject(pkgName, "PicCom").asCom as BuyuPicCom;
            picCom.SetData(null);

            picCom.Center();
            GRoot.inst.AddChild(picCom);
        }
        void showBar()
        {
            hpbar.ShowHpBar(BuyuManager.Inst.timediff * 16);
        }
     
        /// <summary>
        /// The touch handlers do nothing unless the manager reports that play is running, so input
        /// during the start sequence is dropped.
        /// </summary>
        private void onTouchBeginLeftMask()
        {
            if (!BuyuManager.Inst.isPlaying)
            {
                return;
            }
            BuyuManager.Inst.ShowQteScore(QteClickMgr.LeftPos);
        }
        private void onTouchBeginRightMask()
        {
            if (!BuyuManager.Inst.isPlaying)
            {
                return;
            }
            BuyuManager.Inst.ShowQteScore(QteClickMgr.RightPos);
        }
        private void onTouchEndLeftMask()
        {
            if (!BuyuManager.Inst.isPlaying)
            {
                return;
            }
            BuyuManager.Inst.QteTouchEnd(QteClickMgr.LeftPos);

          
        }
        private void onTouchEndRightMask()
        {
            if (!BuyuManager.Inst.isPlaying)
            {
                return;
            }
            BuyuManager.Inst.QteTouchEnd(QteClickMgr.RightPos);
        }
        /// <summary>
        /// Only updates the click counter, with no status popup.
        /// </summary>
        public void LineMiss()
        {
            clickCountItem.Miss();
        }
        /// <summary>
        /// Plays the miss popup at the given position and also reports the miss to the click
        /// counter.
        /// </summary>
        public void PlayMiss(int pos)
        {
            PlayStatusEffect(QteScoreMgr.Miss,pos);
            clickCountItem.Miss();
        }
        public void PlayClick(int type,int pos)
        {
            PlayStatusEffect(type, pos);
        }
        public void PlayClickCount(int s)
        {
            clickCountItem.SetScore(s);
        }

        public void PauseGame()
        {
            buyuTime.Pause();
        }
        public void ResumeGame()
        {
            buyuTime.Resume();
            // Calls the step function once more, so it runs whatever step flowIndex has reached;
            // past step 5 that call only increments the index.
            PlayFlowByIndex();
        }

        /// <summary>
        /// Pre-creates count status items, five by default, and adds each to the panel and to the
        /// pool.
        /// </summary>
        public void InitEffect(int count=5)
        {
           for (int i = 0; i < count; i++)
            {
                QteStatusItem item = UIPackage.CreateObject("QteScore", "QteStatusItem").asCom as QteStatusItem;
                item.Init();
                contentPane.AddChild(item);
                statusItemList.Add(item);
            }
        }

        /// <summary>
        /// Uses the first pooled item whose UseFlag is false; when every item is busy, a new one is
        /// created, played and added, so the pool only grows.
        /// </summary>
        public void PlayStatusEffect(int type, int pos)
        {
            foreach (QteStatusItem item in statusItemList)
            {
                if (!item.UseFlag)
                {
                    item.PlayByTypeAndPos(type, pos);
                    return;
                }
            }
            QteStatusItem newitem = UIPackage.CreateObject("QteScore", "QteStatusItem").asCom as QteStatusItem;
            contentPane.AddChild(newitem);
            newitem.PlayByTypeAndPos(type, pos);
            statusItemList.Add(newitem);

        }

        void changeHitPoint(GEvent e)
        {
            setHitPoint();
        }
        void changeClickRange(GEvent e)
        {
            // ClickRangeType counts from 1 while controller pages count from 0, so range type 2
            // selects page 1.
            clickCon.selectedIndex = GameConst.ClickRangeType - 1;
        }
        void setHitPoint()
        {

            // Bone positions are read and the markers moved only when IsHideHitPoint equals 1, and
            // the same test sets visibility, so any other value hides both markers without moving
            // them.
            if (GameConst.IsHideHitPoint==1)
            {
                Vector2 downPos = UIUtils.GetBoneInUIPoint(BuyuManager.Inst.shiproleModel.GetShipAnim(), "fHitDownPoint");
                Vector2 upPos = UIUtils.GetBoneInUIPoint(BuyuManager.Inst.shiproleModel.GetShipAnim(), "fHitUpPoint");
                PointUp.SetXY(downPos.x, downPos.y);
                PointDown.SetXY(upPos.x, upPos.y);
                Debug.Log("BuyuPoint ");
                Debug.Log(downPos);
                Debug.Log(upPos);
                Debug.Log("BuyuPoint End");
            }
            PointUp.visible = GameConst.IsHideHitPoint==1;
            PointDown.visible = GameConst.IsHideHitPoint==1;
        }

        /// <summary>
        /// Unlike setHitPoint, this ignores the IsHideHitPoint setting and always places and shows
        /// both markers.
        /// </summary>
        public void ShowHitPoint()
        {
            Vector2 downPos = UIUtils.GetBoneInUIPoint(BuyuManager.Inst.shiproleModel.GetShipAnim(), "fHitDownPoint");
            Vector2 upPos = UIUtils.GetBoneInUIPoint(BuyuManager.Inst.shiproleModel.GetShipAnim(), "fHitUpPoint");
            PointUp.SetXY(downPos.x, downPos.y);
            PointDown.SetXY(upPos.x, upPos.y);
            PointUp.visible = true;
            PointDown.visible = true;
        }

        void showEffect(BasePanel panel)
        {
            // The panel jumps to 1.5 scale and tweens to 1 over 0.2 seconds with an in-back ease,
            // which gives a short pulse.
            panel.contentPane.scale = new Vector2(1.5f, 1.5f);
            DG.Tweening.Tweener tweener= DOTween.To(() => panel.contentPane.scale, val => panel.contentPane.scale = val, Vector2.one,0.2f);
            tweener.SetEase(Ease.InBack);
        }

    }

}

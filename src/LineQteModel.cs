/*
 * Runs the hold-type QTE: a bar between a start anchor and an end anchor. SetData loads the Spine
 * assets, callbacks and timing, and places the end anchor allDis to the right of the start.
 * OnTouchBegin, allowed once until OnOver, starts the end anchor sliding onto the start over
 * HoldTime. Meanwhile Update resizes the bar every frame and awards a tick score every timeDiff
 * seconds. The hold succeeds if the slide completes, or if the touch ends within a tolerance of
 * endTime. Otherwise Failed dims the visuals, stops the line and calls the failure callback.
 * OnOver restores the visuals and flags for reuse.
 */
using System;
using UnityEngine;
using Coffee.UIEffects;
using DG.Tweening;
using Spine.Unity;
using Spine;

namespace Game
{
    /// <summary>
    /// Buyu长按qte
    /// </summary>
    public class LineQteModel : MonoBehaviour,IQteModel
    {
        /// <summary>
        /// 正常颜色
        /// </summary>
        static Color normalColor = new Color(1,1,1,1);
        /// <summary>
        /// 半透明
        /// </summary>
        static Color alphaColor = new Color(1,1,1,0.5f);

        /// <summary>
        /// 进度条图片
        /// </summary>
        public Sprite[] sprites;


        /// <summary>
        /// 进度条位置
        /// </summary>
        public Vector3 BarPos = new Vector3(0,40,0);

        /// <summary>
        /// 渲染
        /// </summary>
        private SpriteRenderer barRender;
        /// <summary>
        /// 开始特效
        /// </summary>
        private SkeletonAnimation startAnim;
        /// <summary>
        /// 结束特效
        /// </summary>
        private SkeletonAnimation endAnim;

        /// <summary>
        /// 时间
        /// </summary>
        public float timeDiff;
        /// <summary>
        /// 保持时间
        /// </summary>
        public float HoldTime;
        /// <summary>
        /// 整体偏移量
        /// </summary>
        public float distance = 550;

        /// <summary>
        /// 整体偏移量
        /// </summary>
        private float allDis;
        
        /// <summary>
        /// 结束时间
        /// </summary>
        private float endTime;

        /// <summary>
        /// 移动tween
        /// </summary>
        private Tweener endMoveTw;

        /// <summary>
        /// 是否已经点击
        /// </summary>
        private bool clicked = false;

        /// <summary>
        /// qte元素模版
        /// </summary>
        private BuyuElementTemp eleTemp;

        /// <summary>
        /// 失败完成回调
        /// </summary>
        private Action FaileOverCb;
        /// <summary>
        /// 成功完成回调
        /// </summary>
        private Action SucOverCb;

        /// <summary>
        /// 所有中心连击动画,底部电弧
        /// </summary>
        private SkeletonAnimation[] centerAnims;

        /// <summary>
        /// Reset whenever the skeleton data is swapped and reinitialized, so onStart is attached
        /// again to the start anchor's state.
        /// </summary>
        private bool eventAdded;

        /// <summary>
        /// True from the start of the hold until Failed or OnOver; it gates the per-beat score
        /// ticks in Update.
        /// </summary>
        private bool checkTick = false;

        private float preTickTime;
        private HitEffect hitEffect;
        private HoldEffect holdEffect;
        private MoveData mdata;
        private AudioSource aud;
        private int soundId = 104;

        void Awake()
        {
            // The prefab needs children named "StarGo" and "EndGo" with SkeletonAnimation
            // components, plus a SpriteRenderer somewhere in its hierarchy for the bar.
            this.aud = this.gameObject.AddComponent<AudioSource>();
            this.barRender = this.gameObject.GetComponentInChildren<SpriteRenderer>();
            this.startAnim = this.transform.Find("StarGo").GetComponent<SkeletonAnimation>();
            this.endAnim = this.transform.Find("EndGo").GetComponent<SkeletonAnimation>();
            this.setClickingSound(this.soundId);
        }

        /// <summary>
        /// Only the start anchor's state is subscribed, so its clip starts alone drive these
        /// sounds.
        /// </summary>
        private void onStart(TrackEntry trackEntry)
        {
            if(this.eleTemp == null)
            {
                return;
            }
            if (trackEntry.animation.name == "collision")
            {
                AppMain.Inst.SoundMgr.PlayQteSound(this.eleTemp.collisionSoundID);
            }
            if (trackEntry.animation.name == "idle")
            {
                AppMain.Inst.SoundMgr.PlayQteSound(this.eleTemp.idleSoundID);
            }
            if (trackEntry.animation.name == "warning")
            {
                AppMain.Inst.SoundMgr.PlayQteSound(this.eleTemp.warningSoundID);
            }
            if (trackEntry.animation.name == "hit")
            {
                AppMain.Inst.SoundMgr.PlayQteSound(this.eleTemp.hitSoundID);
            }
        }

        
        void Update()
        {
            // The bar width is the local x gap between the anchors, at a fixed height of 366. For
            // example, a start at 0 and an end at 750 give width 750, shrinking toward 0 as the
            // end slides in.
            this.barRender.size = new Vector2((this.endAnim.transform.localPosition.x - this.startAnim.transform.localPosition.x),366);
            if (!checkTick)
            { 
                return; 
            }
            if (Time.time - this.preTickTime >= this.timeDiff)
            {
                // preTickTime advances by a fixed step instead of jumping to Time.time, so ticks
                // stay on the beat grid. At most one tick is given per frame, and a late frame
                // catches up on the following frames.
                this.preTickTime += this.timeDiff;
                BuyuManager.Inst.ShowQteScore(1,this.eleTemp.clickPos);
            }
        }

        public void StarEndMove()
        {
            //播放起点击中效果
            this.addHitEffect();
            this.addHoldEffect();
            this.checkTick = true;
            this.preTickTime = Time.time;
            // The end anchor reaches the start anchor's x after exactly HoldTime seconds,
            // linearly, and completeMove then runs.
            this.endMoveTw = this.endAnim.transform.DOLocalMoveX(this.startAnim.transform.localPosition.x, this.HoldTime).SetEase(Ease.Linear);
            this.endMoveTw.OnComplete(this.completeMove);

        }

        /// <summary>
        /// 结束移动
        /// </summary>
        private void completeMove()
        {
            // A hold that lasts the full slide counts as a success: it shows a final score, calls
            // the success callback and releases the touch slot for this click position.
            this.addHitEffect();
            this.removeHoldEffect();
            BuyuManager.Inst.ShowQteScore(1,this.eleTemp.clickPos);
            this.SucOverCb();
            Debug.Log("结束移动");

            QteClickMgr.Inst.EndTouch(this.eleTemp.clickPos);
        }


        public void OnTouchEnd()
        {
            //1.点击结束 判断当前时间  在结束时间的 timediff*moveBeats/speed*checktrange中
            float diffCheckT = this.timeDiff*this.eleTemp.moveBeats/BuyuManager.Inst.gameSpeed*(this.mdata.CheckT-this.mdata.MinT);
            // Tolerance is the curve duration times the MinT-to-CheckT gap. Example: timeDiff 0.5,
            // moveBeats 8, gameSpeed 1, CheckT 0.8, MinT 0.7 gives 0.4 seconds, so a release
            // within 0.4 seconds of endTime succeeds.
            if(Mathf.Abs(this.endTime-Time.time)<=diffCheckT)
            {
                //需要播放一个没问题的qte点击图标
                BuyuManager.Inst.ShowQteScore(1,this.eleTemp.clickPos);
                this.SucOverCb();
            }
            else
            {
                Failed();
            }
        }

        public void Failed()
        {
            // Ticks and the slide stop first, so no score is awarded after failure. The failure
            // callback runs before OnOver resets the shared state.
            this.checkTick = false;
            this.disposeTween();
            this.failedEffect();
            BuyuManager.Inst.StopLine();
            this.FaileOverCb();
            this.OnOver();

        }


        public void OnHit()
        {
            this.failedEffect();
        }


        public void OnWarning()
        {
        }


        /// <summary>
        /// 被点击后qte效果表现
        /// </summary>
        /// <param name="score"></param>
        /// <param name="pos"></param>
        public void OnTouchBegin(int score,int pos)
        {
            // Ignores repeat touches until OnOver clears clicked.
            if(this.clicked)
            {
                return;
            }
            AppMain.Inst.SoundMgr.PlayQteSound(this.eleTemp.hitSoundID);
            BuyuManager.Inst.ShowQteScore(score,pos);
            this.clicked = true;

            this.StarEndMove();

        }


        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="temp">temp</param>
        /// <param name="overCb">失败回调</param>
        /// <param name="successCb">成功回调</param>
        public void SetData(BuyuElementTemp temp,Action overCb,Action successCb,float timediff,int holdTime,MoveData movedata,float stime)
        {
            // The Spine assets are swapped and reinitialized only when the template id changes, so
            // reusing the same element type skips the reload.
            if(this.eleTemp==null||this.eleTemp.id!=temp.id)
            {
                this.eleTemp = temp;
                SpineUtil.ChangeDataAsset(this.startAnim,ResUtil.GetBuyuQteMoveElementAssetPath(temp.modelName));
                SpineUtil.ChangeDataAsset(this.endAnim,ResUtil.GetBuyuQteMoveElementAssetPath(temp.modelName));
                this.startAnim.Initialize(true);
                this.endAnim.Initialize(true);
               
                this.eventAdded = false;
            }
            // sprites needs at least two entries: index 0 for the left-clicking type and index 1
            // for every other type.
            if(temp.clickType==QteClickMgr.ClickType_Left_Clicking)
            {
                this.barRender.sprite = this.sprites[0];
            }
            else
            {
                this.barRender.sprite = this.sprites[1];
            }
            this.mdata = movedata;
            this.startAnim.transform.localPosition  = Vector3.zero;
            this.barRender.transform.localPosition = this.BarPos;

            this.FaileOverCb = overCb;
            this.SucOverCb = successCb;
            SpineUtil.PlayAction(this.startAnim,"idle",true,1,0);
            SpineUtil.PlayAction(this.endAnim,"idle",true,1,0);
            if(!this.eventAdded)
            {
                this.startAnim.state.Start += this.onStart;
                this.eventAdded = true;
            }
            // holdTime arrives in milliseconds: 1500 becomes 1.5 seconds.
            this.HoldTime = holdTime/1000f;
            this.timeDiff = timediff;
            // endTime is the start time plus the curve time until MinT, plus the hold. Example:
            // stime 10, timeDiff 0.5, moveBeats 8, gameSpeed 1, MinT 0.7 and HoldTime 1.5 give 10
            // + 2.8 + 1.5 = 14.3.
            this.endTime = stime+this.timeDiff*this.eleTemp.moveBeats/BuyuManager.Inst.gameSpeed*this.mdata.MinT+this.HoldTime;

            // distance is the track's horizontal span per beat at the current speed, and allDis is
            // that times the number of beats in the hold. Example: Sv.x 1000, Ev.x -1000 and 8
            // beats give 250 per beat. A 1.5-second hold at a timediff of 0.5 is 3 beats, so
            // allDis is 750.
            this.distance =  (Mathf.Abs(movedata.Sv.x)+Mathf.Abs(movedata.Ev.x))/temp.moveBeats*BuyuManager.Inst.gameSpeed;
            this.allDis = this.distance*(this.HoldTime/timediff);
            this.endAnim.transform.localPosition = new Vector3(this.allDis,0,0);
        }

        /// <summary>
        /// 完成
        /// </summary>
        public void OnOver()
        {
            // Brings the element back to its ready state: stops the looping sound and the hold
            // effect, kills the slide, restores full alpha and clears both flags.
            this.removeHoldEffect();
            this.disposeTween();
            this.endAnim.skeleton.A = 1;
            this.startAnim.skeleton.A = 1;
            this.barRender.color = normalColor;
            this.clicked = false;
            this.checkTick = false;
        }

        private void disposeTween()
        {
            if (endMoveTw != null)
            {
                endMoveTw.Kill();
                this.endMoveTw = null;
            }
        }

        private void addHitEffect()
        {
            this.hitEffect = BuyuManager.Inst.EffectMgr.GetLineHitEffect();
            // Effects sit at the start anchor's screen position but on the shared effect z layer.
            this.hitEffect.transform.position = new Vector3(this.startAnim.transform.position.x,this.startAnim.transform.position.y,HitEffectMgr.EffectZIndex);
            this.hitEffect.Play();
        }


        private void addHoldEffect()
        {
            this.playClickSound();
            this.holdEffect = BuyuManager.Inst.EffectMgr.GetHoldEffect();
            this.holdEffect.transform.position = new Vector3(this.startAnim.transform.position.x,this.startAnim.transform.position.y,HitEffectMgr.EffectZIndex);
            this.holdEffect.Play(this.timeDiff*2);
        }


        private void removeHoldEffect()
        {
            // The hold sound is stopped even when no hold effect was ever created.
            this.endClickSound();
            if (this.holdEffect == null)
            {
                return;
            }
            this.holdEffect.Stop();
        }

        private void failedEffect()
        {
            this.endAnim.skeleton.A = 0.5f;
            this.startAnim.skeleton.A = 0.5f;
            this.barRender.color = alphaColor;
        }

        public void SetTargetPos(Vector3 pos,float checkT,float curT)
        {
            // The start anchor moves to the curve's check point relative to this object's x.
            // HoldTime then grows by the curve time still left until checkT. Example: 8 beats at
            // gameSpeed 1 and timeDiff 0.5 make a 4-second curve, and checkT 0.8 with curT 0.75
            // adds 0.2 seconds. A touch after checkT shortens the hold instead.
            this.startAnim.transform.localPosition = new Vector3(pos.x-this.transform.position.x,0,0);
            this.barRender.transform.localPosition = new Vector3(this.startAnim.transform.localPosition.x,40,0);
            this.HoldTime = this.HoldTime+(this.eleTemp.moveBeats/BuyuManager.Inst.gameSpeed)*this.timeDiff*(checkT-curT);
        }

        /// <summary>
        /// Hold QTEs carry no gold, so this does nothing.
        /// </summary>
        public void SetGold(){}

        private void setClickingSound(int id)
        {
            // The clip is chosen once, in Awake, from soundId; playClickSound reuses it each time.
            this.aud.clip = AppMain.Inst.SoundMgr.GetClipById(id);
        }

        private void playClickSound()
        {
            var curMtemp =  AppMain.Inst.ConfigMgr.MusicConfig.Get(this.soundId);
			// Volume is the effect volume scaled by the clip's configured power in percent. For
			// example, EffectVol 0.5 and volumePower 80 give 0.4. The clip loops until
			// endClickSound stops it.
			var vol = (float)curMtemp.volumePower/100;
            this.aud.volume = AppMain.Inst.SoundMgr.EffectVol*vol;
            this.aud.loop = true;
			this.aud.Play();
        }

        private void endClickSound()
        {
            if(this.aud!=null&&this.aud.clip!=null&&this.aud.isPlaying)
            {
                this.aud.Stop();
            }
        }




    }
}

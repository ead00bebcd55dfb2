/*
 * Runs the single-tap QTE on one Spine skeleton with "idle", "warning" and "hit" clips. SetData
 * caches the animation, subscribes its callbacks once, and stores the template and finish
 * callback. OnWarning and OnTouchBegin switch clips. When the "hit" clip completes, the finish
 * callback runs. SetGold attaches a gold model that the next hit collects. OnOver and OnDestroy
 * release a gold model that was never collected.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Coffee.UIEffects;
using Spine.Unity;
using Spine;

namespace Game
{
    /// <summary>
    /// Buyu点击qte
    /// </summary>
    public class PointQteModel : MonoBehaviour,IQteModel
    {
        /// <summary>
        /// 动画播放
        /// </summary>
        private SkeletonAnimation anim;
        /// <summary>
        /// qte元素模版
        /// </summary>
        private BuyuElementTemp eleTemp;
        /// <summary>
        /// 完成回调
        /// </summary>
        private Action overCb;


        private GoldModel goldModel;

       
        /// <summary>
        /// Plays the template's sound for the collision, idle, warning and hit clips whenever one
        /// of them starts.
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

        private void onComplete(TrackEntry trackEntry)
        {
            // The element is finished only when the "hit" clip completes, not at the tap itself.
            if(trackEntry.animation.name=="hit")
            {
                //被击中动画播放完成 就算完成
                if(this.overCb!=null)
                {
                    this.overCb.Invoke();
                }
                return;
            }
        }


        public void OnHit()
        {
            
        }


        public void OnWarning()
        {
            // Plays "warning" once, then queues the looping "idle" clip behind it.
            SpineUtil.PlayAction(this.anim,"warning",false,1,0);
            SpineUtil.AddAction(this.anim,"idle",true,0,1);
        }


        /// <summary>
        /// 被点击后qte效果表现
        /// </summary>
        /// <param name="score"></param>
        /// <param name="pos"></param>
        public void OnTouchBegin(int score,int pos)
        {
            //播放点击动画
            SpineUtil.PlayAction(this.anim,"hit",false,1,0);
            //中间显示 点击效果 入账
            BuyuManager.Inst.ShowQteScore(score,this.eleTemp.clickPos);
            // The score popup uses the template's click position, while the hit effect uses the
            // pos argument.
            addHitEffect(score,pos);
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="temp">temp</param>
        /// <param name="overCb">回调</param>
        public void SetData(BuyuElementTemp temp,Action overCb,Action successCb,float td,int holdTime,MoveData movedata,float stime)
        {
            // anim is null only on the first SetData, so the callbacks are subscribed once per
            // component, however often it is reused.
            if(this.anim == null)
            {
                this.anim = this.gameObject.GetComponent<SkeletonAnimation>();
                this.anim.state.Complete += onComplete;
                this.anim.state.Start += this.onStart;
            }
            var timerandId = RandomUtil.Random(10);
            this.eleTemp = temp;
            this.overCb = overCb;
            SpineUtil.PlayAction(this.anim,"idle",true,1,0);
            // The skeleton is mirrored on the x axis every time the element is set up.
            this.anim.skeleton.FlipX = true;
        }

        /// <summary>
        /// 完成
        /// </summary>
        public void OnOver()
        {
            if(this.goldModel != null)
            {
                this.goldModel.Over();
                this.goldModel = null;
            }
            // Clears the animation state so a reused element starts from a blank track.
            this.anim.ClearState();
        }

        public void OnTouchEnd()
        {
        }

        private void addHitEffect(int level,int pos)
        {
            HitEffect hiteffect = BuyuManager.Inst.EffectMgr.GetHitEffect(pos,level);
            // The hit effect appears 100 units above the element, on the shared effect z layer.
            hiteffect.transform.position = new Vector3(this.transform.position.x,this.transform.position.y+100,HitEffectMgr.EffectZIndex);
            hiteffect.Play();

            // Gold is paid only if SetGold ran since the last collection or OnOver. It adds the
            // big fish's first coin value, and clearing the reference prevents a second payout.
            if(this.goldModel != null)
            {
                GlobalData.Player.AddMoney(BuyuManager.Inst.BigFishData.Temp.coin[0]);
                this.goldModel.PlayHit();
                this.goldModel = null;
            }
        }

        private void createGoldModel()
        {
            // The gold model comes from the shared pool and is tied to this skeleton with the coin
            // amount it will pay.
            this.goldModel = BuyuManager.Inst.GoldPool.NextAvailableObject().GetComponent<GoldModel>();
            this.goldModel.Add(this.anim,BuyuManager.Inst.BigFishData.Temp.coin[0]);
        }

        public void SetTargetPos(Vector3 pos,float checkT,float curT){}

        /// <summary>
        /// A destroyed element hands back any gold model it still holds.
        /// </summary>
        private void OnDestroy()
        {
            if(this.goldModel != null)
            {
                this.goldModel.Over();
                this.goldModel = null;
            }
        }

        public void SetGold()
        {
            this.createGoldModel();
        }



    }
}

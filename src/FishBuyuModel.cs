/*
 * Controls the big fish: its Spine animations, the splash and sound on jump events, its scale,
 * straight moves, and the final jump to the ship along a time Bezier curve. SetFish must run
 * before Start, because Start reads fishdata.scaleZoom. JumpToShip starts the curve, sets the tap
 * window and arms endshowFlag. After that, each Update polls the curve's t through checkJumpFaild,
 * and OnClick tests the same t. A tap inside the window stops the curve and returns true. If t
 * passes the window first, maxCb fires once. Either outcome clears endshowFlag.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace Game
{
    public class FishBuyuModel : MonoBehaviour
    {
        private FishData fishdata;
        private FishTemp fishtemp;
        public float RootY = -305;
        /// <summary>
        /// 动画播放
        /// </summary>
        public SkeletonAnimation Anim;

        /// <summary>
        /// 贝塞尔曲线检测
        /// </summary>
        private TimeBezierCurve timebc;
        /// <summary>
        /// 增加参数对象列
        /// </summary>
        private TargetCurveParam curveParam;


        /// <summary>
        /// 展示完成
        /// </summary>
        private bool endshowFlag = false;
        /// <summary>
        /// 跳起满空中 检测掉落的回调
        /// </summary>
        Action checkJumpMaxCb;

        /// <summary>
        /// Tap window and centre, in curve parameter t. JumpToShip rewrites comboMinT and comboMaxT
        /// on every jump.
        /// </summary>
        private float comboMinT = 0.48f;
        private float comboCheckT = 0.5f;
        private float comboMaxT = 0.52f;

        /// <summary>
        /// Subscribes to the Spine Complete and Event callbacks, applies the scale from the fish
        /// data, parks the fish off-screen at x = -10000 on RootY, and starts the looping idle
        /// clip.
        /// </summary>
        void Start()
        {
            this.transform.SetParent(BuyuManager.Inst.scene.transform);
            this.Anim = this.gameObject.GetComponent<SkeletonAnimation>();
            this.Anim.state.Complete += onComplete;
            this.Anim.state.Event += this.onEvent;
            this.SetModelScale(this.fishdata.scaleZoom);
            this.transform.position = new Vector3(-10000,this.RootY,-80);
            Debug.Log("38");
            this.PlayAction("fDefault",true);
        }

        void Update()
        {
            
            this.checkJumpFaild();
        }

        /// <summary>
        /// Animation events named "jumpIn" and "jumpOut" each spawn a splash at the effect bone and
        /// play their own sound effect by id.
        /// </summary>
        private void onEvent(TrackEntry t, Spine.Event e)
        {
            if(e.Data.Name == "jumpIn")
            {
                this.playShuihua();
                AppMain.Inst.SoundMgr.PlayEffectById(26);
            }
            if(e.Data.Name == "jumpOut")
            {
                this.playShuihua();
                AppMain.Inst.SoundMgr.PlayEffectById(22);
            }
        }

        private void onComplete(TrackEntry trackEntry)
        {
            // After one of these one-shot clips ends, the fish goes back to the looping "fDefault"
            // clip only while the fish data says it is alive, so a dead fish is not sent back to
            // idle.
            if(trackEntry.animation.name == "fAct" || trackEntry.animation.name == "fQteUp1" || trackEntry.animation.name == "fQteUp2")
            {
                if(this.fishdata.isLife)
                {
                    this.PlayAction("fDefault",true);
                }
            }
        }

        /// <summary>
        /// 播放水花
        /// </summary>
        private void playShuihua()
        {
            ShuihuaModel shuihua = AppMain.Inst.ModelMgr.CreateShuihuaBigEffect().GetComponent<ShuihuaModel>();
            // The skeleton must have a bone named "effect", or the next line throws on a null
            // bone.
            Bone bone = this.Anim.Skeleton.FindBone("effect");
            // The splash is placed at the "effect" bone, converted from skeleton space to world
            // space, with world z = -85.
            Vector3 bonePos = this.Anim.transform.TransformPoint(new Vector3(bone.worldX,bone.worldY,0));
            shuihua.transform.position = new Vector3(bonePos.x,bonePos.y,-85);
        }


        public void SetFish(FishData data)
        {
            this.fishdata = data;
            // fishtemp is looked up by id here; JumpToShip reads its endJumpParam.
            this.fishtemp = AppMain.Inst.ConfigMgr.FishConfig.Get(data.id);
        }

        public void SetModelScale(int sc)
        {
            // scaleZoom is in thousandths: 1000 gives scale 1, and 1500 gives 1.5. The z scale
            // stays 1.
            float s = sc/1000f;
            this.transform.localScale = new Vector3(s,s,1);
        }

        /// <summary>
        /// 播放抬头
        /// </summary>
        public void PlayHeadUp()
        {
            Debug.Log("PlayHeadUp");
            // Clears any rotation and snaps y back to RootY, keeping x and z, before the one-shot
            // "fAct" clip plays.
            this.transform.eulerAngles = Vector3.zero;
            this.transform.position = new Vector3(this.transform.position.x,RootY,this.transform.position.z);
            this.PlayAction("fAct",false);
        }

        public float playSpeed = 1;

        /// <summary>
        /// 移动到目标
        /// </summary>
        /// <param name="target"></param>
        /// <param name="t"></param>
        public void MoveToTarget(Vector3 target,float t,TweenCallback cb = null)
        {
            // Stops a jump curve, if one was ever set, before the DOMove takes over the transform.
            if(this.timebc != null)
            {
                this.timebc.Stop();
            }
            this.transform.eulerAngles = Vector3.zero;
		    this.transform.position = new Vector3(this.transform.position.x,this.RootY,this.transform.position.z);
            if(cb == null)
            {
                // DOMove tweens the world position to target over t seconds. The optional callback
                // runs when the tween completes.
                this.transform.DOMove(target,t);
            }
            else
            {
                this.transform.DOMove(target,t).OnComplete(cb);
            }
        }


        /// <summary>
        /// 跳到船 -面向右看
        /// </summary>
        public void JumpToShip(Action cb,Action maxCb)
        {
            // The jump path starts at the current position. The peak is at x = endJumpParam[0],
            // endJumpParam[1] above the start y. The landing is at the absolute (endJumpParam[2],
            // endJumpParam[3]), so endJumpParam needs at least four values. The duration is
            // moveBeats of config entry 999 times timediff, and it is divided by gameSpeed before
            // it reaches the curve. Example: 4 beats × 0.5 gives 2, and at gameSpeed 2 the jump
            // lasts 1 second.
            SpineUtil.PlayAction(this.Anim,"fEndJump",false,playSpeed,0);
            FishCurveParam jumpCurve = new FishCurveParam();
            Vector3 startv = this.transform.position;
            Vector3 centerv = new Vector3(this.fishtemp.endJumpParam[0],startv.y+this.fishtemp.endJumpParam[1],startv.z);
            Vector3 endv = new Vector3(this.fishtemp.endJumpParam[2],this.fishtemp.endJumpParam[3],startv.z);
            jumpCurve.SetData(startv, centerv, endv, (AppMain.Inst.ConfigMgr.BuyuElementConfig.Get(999).moveBeats*BuyuManager.Inst.timediff));
            jumpCurve.flip = true;
            if(this.timebc == null)
            {
                // The curve component is fetched once from this GameObject and reused on later
                // jumps, so a TimeBezierCurve must be attached.
                this.timebc = this.gameObject.GetComponent<TimeBezierCurve>();
            }
            this.transform.position = jumpCurve.startVec;
            this.Anim.skeleton.flipX = jumpCurve.flip;

            // Widens the 0.48 to 0.52 tap window around 0.5 by gameSpeed, the same on every jump.
            // Example: speed 2 gives 0.46 to 0.54.
            this.comboMinT = this.comboCheckT - 0.02f*BuyuManager.Inst.gameSpeed;
            this.comboMaxT = this.comboCheckT + 0.02f*BuyuManager.Inst.gameSpeed;

            Debug.Log("JumpHoldtime  "+(jumpCurve.time/BuyuManager.Inst.gameSpeed));
            this.timebc.SetFishParams(jumpCurve.startVec,jumpCurve.centerVec,jumpCurve.endVec,jumpCurve.time/BuyuManager.Inst.gameSpeed,cb,jumpCurve.flip,false);
            // maxCb is stored for checkJumpFaild and must not be null, because it is invoked
            // without a check. Setting endshowFlag last arms both Update polling and OnClick.
            this.checkJumpMaxCb = maxCb;
            this.endshowFlag = true;
        }

        /// <summary>
        /// 检测单此跳跃是否成功
        /// </summary>
        private void checkJumpFaild()
        {
            if(!this.endshowFlag)
            {
                return;
            }
            // Status 1 means t has passed comboMaxT with no successful tap. The miss callback runs
            // once, then the jump is disarmed.
            if(this.checkComboStatus() == 1)
            {
                this.checkJumpMaxCb();
                this.checkJumpMaxCb=null;
                this.endshowFlag = false;
            }
        }

        /// <summary>
        /// 大鱼点击后 回调
        /// </summary>
        /// <returns></returns>
        public bool OnClick()
        {
            // Outside a jump every tap returns false. A tap before the window also returns false
            // but leaves the jump armed, so a later tap inside the window can still succeed.
            if(!this.endshowFlag)
            {
                return false;
            }
            if(this.checkComboStatus() == 0)
            {
                AppMain.Inst.SoundMgr.PlayQteSound(106);
                //成功
                this.timebc.Stop();
                this.endshowFlag = false;
                return true;
            }
            return false;
        }


        /// <summary>
        /// 检测连击点状态
        /// </summary>
        private int checkComboStatus()
        {
            // Returns 0 inside the inclusive window, 1 once t is past it, and -1 before it. At
            // gameSpeed 1: t = 0.47 gives -1, t = 0.5 gives 0, and t = 0.53 gives 1.
            if(this.timebc.t >= this.comboMinT&&this.timebc.t <= this.comboMaxT)
            {
                return 0;
            }
            if(this.timebc.t>this.comboMaxT)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// 播放死亡动画
        /// </summary>
        public void DeadUpToSean(Vector3 downVec,Vector3 upVec)
        {
            //播放死亡左右摇摆
            this.PlayAction("fDeathBody",true);
            // Snaps the fish to downVec, then tweens it to upVec over 2 seconds while the death
            // clip loops.
            this.transform.position = downVec;
            this.transform.DOMove(upVec,2);
            //移动到海平线处
        }

        
        /// <summary>
        /// 播放鱼活动动画
        /// </summary>
        public void FishRandomAct()
        {
            // Does nothing unless the current clip is "fDefault", so an action already playing is
            // never cut off. A random 0 picks "fQteUp1" and any other result picks "fQteUp2".
            Debug.Log("大于攻击动画");
            //播放随机qte点击动画
            if(this.Anim.AnimationName != "fDefault")
            {
                return;
            }
            int randomAct = RandomUtil.Random(0,2);
            string actName = randomAct == 0?"fQteUp1":"fQteUp2";
            this.PlayAction(actName,false);
        }


        public void PlayAction(string actname,bool loop)
        {
            SpineUtil.PlayAction(this.Anim,actname,loop,1,0);
        }

        public void AddAction(string actname,bool loop)
        {
            SpineUtil.AddAction(this.Anim,actname,loop,1,1);
        }

        public void SetActionSpeed(float sc)
        {
            // Only stores the speed. Of the methods here, only JumpToShip reads playSpeed.
            this.playSpeed = sc;
        }

    }
}

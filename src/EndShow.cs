/*
 * The finale after the fish is caught, with a tap-to-punch show. SetRoles records the start time
 * and length and listens for fish animation completion. Enter places the cat and fish. Each
 * CatAttack plays alternating punch and hit animations, an effect and coins, and resets the idle
 * timer. Update ends the show after 1 second with no tap or when the total time runs out. Exit
 * plays "fDeath", and when that animation completes, QteRoundOver runs after EndDealyTime.
 */
using FairyGUI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace Game
{
    public class BaseEndShow
    {
        public BaseEndShow()
        {

        }
    }
    public class NormalEndShow : MonoBehaviour
    { 
        public RoleModel cat;
        public FishBuyuModel fish;
        

        float preClickTime;
        float showTime;
        /// <summary>
        /// Longest pause in seconds between taps before the show ends.
        /// </summary>
        float clickMaxDiff = 1;
        float maxShowTime = 3;
        /// <summary>
        /// Set once Exit has run, so later taps are ignored.
        /// </summary>
        bool checkOver = false;

        string catAnimName = string.Empty;
        string fishAnimName = string.Empty;
        public NormalEndShow()
        { 
        
        }

        void Update()
        { 
            if(!checkOver)
            {
                checkTime();
            }
        }

        void checkTime()
        {
            // For example, a last tap at 10.0 ends the show at Time 11.0.
            if (Time.time - preClickTime >= clickMaxDiff)
            {
                Exit();
                checkOver = true;
                return;
            }
            if (Time.time - showTime >= maxShowTime)
            {
                Exit();
                checkOver = true;
                return;
            }
        }

        /// <summary>
        /// The length of 0 or less passed by BuyuManager ends the show on the first Update. The
        /// idle window starts counting now.
        /// </summary>
        public void SetRoles(RoleModel c, FishBuyuModel f, float stime = 3)
        { 
            cat = c;
            fish = f;
            Debug.Log("EndShow 持续时间 " + stime);
            showTime = Time.time;
            preClickTime = Time.time;
            maxShowTime = stime;

            // Every animation that completes reaches exitOver, which reacts only to "fDeath".
            fish.Anim.state.Complete += exitOver;
        }

        public void Enter()
        {
            Debug.Log("打沙包 进入时间 " + Time.time);
            cat.EnableBf(false);
            cat.PlayFDefault();
            cat.transform.DOLocalMove(new Vector3(50, 200, -100), 0.5f);

            fish.gameObject.transform.eulerAngles = Vector3.zero;
            fish.Anim.skeleton.flipX = true;
            fish.transform.DOMove(new Vector3(-330, 100, -100), 0.05f);
        }

        /// <summary>
        /// 只调播放动画，效果根据剩余时间决定
        /// </summary>
        public void Exit()
        {
            Debug.Log("打沙包 结束时间 " + Time.time);
            SpineUtil.PlayAction(fish.Anim, "fDeath");
            cat.EnableBf(true);
            cat.PlayFDefault();
            // Disabling the component stops Update, so checkTime does not run again.
            enabled = false;
        }

        private void exitOver(Spine.TrackEntry t)
        { 
            if (t.Animation.Name == "fDeath")
            {
                Timers.inst.Add(BuyuManager.Inst.EndDealyTime, 1, overCb);
            }
        }

        void overCb(object o = null)
        { 
             BuyuManager.Inst.QteRoundOver();
        }
        /// <summary>
        /// cat 出拳
        /// </summary>
        public void CatAttack()
        {
            if (checkOver)
            {
                return;
            }

            // The punch plays once, then looping "fDefault" is queued to follow it.
            SpineUtil.PlayAction(cat.Anim, getCatAnim(), false);
            SpineUtil.AddAction(cat.Anim, "fDefault", true);
            cat.transform.DOShakePosition(0.2f, 10f, 1, 90);
           // 播放fish被击的动画
            FishHit();
        }

        /// <summary>
        /// fish被击中
        /// </summary>
        public void FishHit()
        {
            AppMain.Inst.SoundMgr.PlayEffectById(106);
            SpineUtil.PlayAction(fish.Anim, getFishAnim(), false);

            var effect = BuyuManager.Inst.EffectMgr.GetEndShowEffect();
            if (effect != null)
            {
                effect.transform.SetParent(BuyuManager.Inst.scene.transform);
                effect.transform.position = fish.gameObject.transform.position;
                effect.Play();
            }
          
            // Each hit adds the fish template's coin[1] to the player's money.
            GlobalData.Player.AddMoney(BuyuManager.Inst.BigFishData.Temp.coin[1]);

            // 进入时间 阻塞计算
            preClickTime = Time.time;
        }

        /// <summary>
        /// Alternates between calls. The first gives "fHitDown", the next "fHitUp", and so on.
        /// </summary>
        string getCatAnim()
        {
            if (catAnimName == "fHitDown")
            {
                catAnimName = "fHitUp";
            }
            else
            {
                catAnimName = "fHitDown";
            }
            return catAnimName;

        }

        private void overMoveAction(GameObject model)
        {
            // Returns the gold model to the pool if one exists. Otherwise the model is destroyed.
            if (BuyuManager.Inst.GoldPool != null)
            {
                BuyuManager.Inst.GoldPool.ReturnObjectToPool("GoldPool", model);
            }
            else
            {
                Destroy(model);
            }
        }
        /// <summary>
        /// Alternates "fBeHit1" and "fBeHit2", starting with "fBeHit1".
        /// </summary>
        public string getFishAnim()
        {
            if (fishAnimName == "fBeHit1")
            {
                fishAnimName = "fBeHit2";
            }
            else
            {
                fishAnimName = "fBeHit1";
            }
            return fishAnimName;
        }

    }
}

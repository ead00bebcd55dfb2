/*
 * Plays the finishing QTE sequence. Show spawns the role and fish models inside their placeholder
 * graphs. Every click or S or K press scores a Perfect and alternates both models between two hit
 * animations. Each frame checks the timing: once the gap since the last click reaches 0.2 seconds,
 * or 3 seconds pass since Show, the fish moves along a curve through the centre and end points,
 * and then the component hides and tells the manager. The checkOver flag stops both clicks and
 * timing once the death starts.
 */
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using Spine;
namespace Game
{
    //击杀怪死亡动画
    public class QteEndShowCom : GComponent
    {
        GGraph rolePoint;
        GGraph fishPoint;

        SkeletonAnimation roleAnim;
        SkeletonAnimation fishAnim;

        GGraph centerPoint;
        GGraph endPoint;

        UICurve curve;

        GGraph clickMask;

        int hitCount;
        int maxHit = 10;

        string preRoleAniName;
        string preFishAniName;

        /// <summary>
        /// Time of the last click; checkTime ends the sequence when Time.time minus this value
        /// reaches clickMaxDiff.
        /// </summary>
        float preClickTime;
        float clickMaxDiff = 0.2f;

        float showTime;

        float maxShowTime = 3;

        bool checkOver;

        public QteEndShowCom()
        {

        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            rolePoint = GetChild("rolePoint").asGraph;
            fishPoint = GetChild("fishPoint").asGraph;
            centerPoint = GetChild("centerPoint").asGraph;
            endPoint = GetChild("endPoint").asGraph;
            clickMask = GetChild("clickMask").asGraph;
            clickMask.onClick.Add(onClickMask);
        }

        public void Show(FishData fish)
        {
            setRole();
            SetFish(fish);
            // Both timestamps start at the show time, so the first click must come within 0.2
            // seconds.
            showTime = Time.time;
            preClickTime = Time.time;
        }

        /// <summary>
        /// Clearing curve stops the per-frame curve updates before the component hides.
        /// </summary>
        public void hideThis()
        {
            curve = null;
            visible = false;
            BuyuManager.Inst.DeadUp();
        }

        void setRole()
        {
            GameObject model = AppMain.Inst.ModelMgr.CreateRoleModel(string.Empty);
            rolePoint.SetNativeObject(new GoWrapper(model));
            roleAnim = model.GetComponent<SkeletonAnimation>();
        }

        void onCompleteRole(TrackEntry t)
        {
            if (t.animation.name=="fHitUp")
            {
                SpineUtil.PlayAction(roleAnim, "fHitDown", false, 1, 0);
            }
            else
            {
                SpineUtil.PlayAction(roleAnim, "fHitUp", false, 1, 0);
            }
        }
        public void SetFish(FishData data)
        {
            GameObject model = AppMain.Inst.ModelMgr.CreateFish(data.model);
            fishPoint.SetNativeObject(new GoWrapper(model));
            fishAnim = model.GetComponent<SkeletonAnimation>();
            fishAnim.skeleton.flipX = true;
            SpineUtil.PlayAction(fishAnim, "fAct", false, 1, 0);
        }

        void onCompleteFish(TrackEntry t)
        {
            if (t.animation.name == "fBeHit2")
            {
                SpineUtil.PlayAction(fishAnim, "fBeHit1", false, 1, 0);
            }
            else
            {
                SpineUtil.PlayAction(fishAnim, "fBeHit2", false, 1, 0);
            }
            hitCount++;
            checkHitCount();
        }
        void checkHitCount()
        {
            if (hitCount == maxHit)
            {
                fishAnim.timeScale = 0.1f;
                roleAnim.timeScale = 0.1f;
            }
            else if (hitCount > maxHit)
            {
                playDead();
                SpineUtil.PlayAction(roleAnim, "fDefault",true, 1, 0);
            }
        }
        void playDead()
        {
            curve = new UICurve();
            // Builds a curve that moves fishPoint from its current position through centerPoint
            // toward endPoint, with hideThis as the callback; OnUpdate advances it each frame.
            curve.SetParams(fishPoint, fishPoint.position, centerPoint.position, endPoint.position, 0.02f, hideThis,true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            addKeyDown();
            // curve is set only once the death starts, so before that the update skips movement.
            if (curve != null)
            {
                curve.Update();
            }

            if (!checkOver)
            {
                checkTime();
            }
        }
        void addKeyDown()
        {
            // S and K both count as a tap, and each key press is one click.
            if (Input.GetKeyDown(KeyCode.S))
            {
                onClickMask();
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                onClickMask();
            }
           
        }
        void onClickMask()
        {
            if (checkOver)
            {
                return;
            }
            BuyuManager.Inst.ScoreMgr.SetScore(QteScoreMgr.Perfect);

            preClickTime = Time.time;
            rolePlayAction();
            fishPlayAction();
        }
        void rolePlayAction()
        {
            // preRoleAniName starts as null, so the first click plays fHitUp and later clicks
            // alternate between down and up.
            if (preRoleAniName == "fHitUp")
            {
                SpineUtil.PlayAction(roleAnim, "fHitDown", false, 1, 0);
                preRoleAniName = "fHitDown";
            }
            else
            {
                SpineUtil.PlayAction(roleAnim, "fHitUp", false, 1, 0);
                preRoleAniName = "fHitUp";
            }
        }
        void fishPlayAction()
        {
            // The fish uses the same toggle: the first click plays fBeHit2, then fBeHit1, and so
            // on.
            if (preFishAniName == "fBeHit2")
            {
                SpineUtil.PlayAction(fishAnim, "fBeHit1", false, 1, 0);
                preFishAniName = "fBeHit1";
            }
            else
            {
                SpineUtil.PlayAction(fishAnim, "fBeHit2", false, 1, 0);
                preFishAniName = "fBeHit2";
            }
        }
        void checkTime()
        {
            // Example: if the last click was at 5.0 s, a frame at 5.2 s has a gap of 0.2, which
            // reaches clickMaxDiff, so the death starts. Steady clicking faster than that keeps
            // the sequence going until 3 seconds after Show.
            if (Time.time-preClickTime >= clickMaxDiff)
            {
                playDead();
                checkOver = true;
                return;
            }
            if (Time.time - showTime >= maxShowTime)
            {
                playDead();
                checkOver = true;
                return;
            }
        }
    }

}

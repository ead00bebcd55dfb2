/*
 * Manages one pooled QTE element moving along a TimeBezierCurve. This component advances the curve
 * itself in Update, because the curve's SelfUpdate is off. SetData loads the MoveData for the
 * element type, picks the hold or tap model, and starts the curve. Each frame, CheckStatus goes
 * from 0 to 1 at MinT, which makes the element clickable. It goes from 1 to 2 at MaxT, which
 * counts a miss and damages the ship. A warning fires near WarningT. A touch scores the element
 * and hands it to the model. useOver resets every flag and parks the element off-screen.
 */
using UnityEngine;
using DG.Tweening;
using Coffee.UIEffects;
using Spine.Unity;
using Spine;

namespace Game
{
    /// <summary>
    /// Buyu元素连击
    /// </summary>
    public class QteMoveElementModel:MonoBehaviour
    {
        /// <summary>
        /// 默认点击位置 中间
        /// </summary>
        private int clickPos = 1;

        /// <summary>
        /// 缓存位置
        /// </summary>
        private static Vector3 cacheVec=new Vector3(-10000,0,0);

        /// <summary>
        /// 是否使用标志
        /// </summary>
        public bool UseFlag = false;

        /// <summary>
        /// 设置数据标志
        /// </summary>
        private bool updateFlag = false;
        /// <summary>
        /// 是否已经点击
        /// </summary>
        public bool Clicked = false;
        /// <summary>
        /// 是否击中
        /// </summary>
        private bool hited = false;
        /// <summary>
        /// 当前判定状态
        /// 0 未开始
        /// 1 开始
        /// 2 结束
        /// 3 完成
        /// </summary>
        private int CheckStatus=0;
        /// <summary>
        /// 贝塞尔曲线
        /// </summary>
        public TimeBezierCurve timeCurve;
        /// <summary>
        /// Set on the first warning so the model's OnWarning plays once per use.
        /// </summary>
        public bool warned = false;
        /// <summary>
        /// qte元素数据
        /// </summary>
        public BuyuElementTemp eleTemp;
        /// <summary>
        /// Either the LineQteModel or the PointQteModel on this GameObject, chosen by SetData.
        /// </summary>
        private IQteModel qteModel;

        /// <summary>
        /// 元素名称
        /// </summary>
        private string eleName;
        /// <summary>
        /// 元素名称
        /// </summary>
        public string Name
        {
            set
            {
                this.eleName = value;
            }
            get
            {
                return this.eleName;
            }
        }

        /// <summary>
        /// 移动根据的数据
        /// </summary>
        /// <value></value>
        MoveData movedata;


        void Awake()
        {
            // Starts parked off-screen and adds its own curve component.
            this.transform.position = cacheVec;
            this.transform.SetParent(BuyuManager.Inst.scene.transform);
            this.timeCurve = this.gameObject.AddComponent<TimeBezierCurve>();
            // With SelfUpdate off, the curve advances only through UpdateTime calls from this
            // Update.
            this.timeCurve.SelfUpdate = false;
        }
        public void OnHit()
        {
            // Damage applies once per use, and never after a successful click.
            if(this.Clicked||this.hited)
            {
                return;
            }
            this.hited = true;
            //产生飞船伤害
            BuyuManager.Inst.CalcShipHp();
            this.qteModel.OnHit();
            
        }


        /// <summary>
        /// 线段结束
        /// </summary>
        private void lineOver()
        {
            if(QteClickMgr.Inst.IsLine(this.eleTemp))
            {
                QteClickMgr.Inst.CompleteRemove(this);
            }
            this.lineCurverOver();
        }

        /// <summary>
        /// 应该触发的行为
        /// </summary>
        private void lineCurverOver()
        {
            // The hold element finishes its curve but stays in use: UseFlag remains true until the
            // move-out tween calls useOver.
            this.lineMoveOut();
            this.updateFlag = false;
            this.Clicked = false;
            this.hited = false;
            this.CheckStatus = 0;
            this.warned = false;
            this.timeCurve.Stop();
        }

        private void lineMoveOut()
        {
            // Keeps the curve's horizontal speed for the exit to x = -5000. Example: Sv.x 1000,
            // Ev.x -1000 and continueTime 4 give 500 units per second, so from x = -500 the exit
            // takes 4500 / 500 = 9 seconds.
            float duration = (5000+this.transform.position.x)/((this.movedata.Sv.x-this.movedata.Ev.x)/this.timeCurve.continueTime);
            Tweener tw = this.gameObject.transform.DOMoveX(-5000,duration).SetEase(Ease.Linear);
            tw.OnComplete(this.completeLineOverMove);
        }

        
        /// <summary>
        /// 完成移动
        /// </summary>
        private void completeLineOverMove()
        {
            this.useOver();
        }



        /// <summary>
        /// 移出目标位置后 释放该元素
        /// </summary>
        private void useOver()
        {
            // Hold elements are removed from the click manager here too, because useOver can also
            // run as the success callback.
            if(QteClickMgr.Inst.IsLine(this.eleTemp))
            {
                QteClickMgr.Inst.CompleteRemove(this);
            }
            //1移动移出
            this.timeCurve.Stop();
            this.updateFlag = false;
            this.UseFlag = false;
            this.Clicked = false;
            this.hited = false;
            this.CheckStatus = 0;
            this.warned = false;
            
            //释放模型信息
            this.qteModel.OnOver();
            this.transform.position = cacheVec;
        }
        void Update()
        {
            if(!this.UseFlag)
                return; 
            // updateFlag turns off after a click or at the curve's end, so later frames neither
            // advance the curve nor count a miss.
            if(this.updateFlag)
            {
                
                this.timeCurve.UpdateTime();
                this.updateStatus();
                this.checkWarn();
            }
            
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            Destroy(gameObject);
        }


        /// <summary>
        /// 设置移动曲线
        /// </summary>
        /// <param name="type"></param>
        /// <param name="stime"></param>
        /// <param name="continueTime"></param>
        public void SetDataTimeCurve(int type,float stime,float continueTime)
        {
            this.updateFlag = true;
            this.UseFlag = true;
            this.Clicked = false;
            this.hited = false;
            // Hold elements always use curve type 0 and call lineCurverOver at the curve's end;
            // tap elements use their template type and call useOver.
            this.timeCurve.SetChangeType(0);
            if(QteClickMgr.Inst.IsLine(this.eleTemp))
            {
                this.timeCurve.SetCurveParams(this.movedata.Sv,this.movedata.Cv,this.movedata.Ev,stime,continueTime,this.lineCurverOver,false);
            }
            else
            {
                this.timeCurve.SetChangeType(this.eleTemp.curveType);
                this.timeCurve.SetCurveParams(this.movedata.Sv,this.movedata.Cv,this.movedata.Ev,stime,continueTime,this.useOver,false);
            }
        }


        /// <summary>
        /// 设置基础数据
        /// </summary>
        /// <param name="temp">元素模版</param>
        public void SetData(BuyuElementTemp temp,float stime,float td,int holdTime)
        {
            
            this.eleTemp = temp;
            this.movedata = QteModelMgr.GetMoveDataByType(this.eleTemp.type);
            if(QteClickMgr.Inst.IsLine(temp))
            {
                this.qteModel = this.gameObject.GetComponent<LineQteModel>();
                // For a hold element, lineOver is the failure callback and useOver is the success
                // callback. A tap element gets useOver as its finish callback and no success
                // callback.
                this.qteModel.SetData(temp,this.lineOver,this.useOver,td,holdTime,this.movedata,stime);
            }
            else
            {
                this.qteModel = this.gameObject.GetComponent<PointQteModel>();
                this.qteModel.SetData(temp,this.useOver,null,td,holdTime,this.movedata,stime);
            }
           
            this.clickPos = this.eleTemp.clickPos;

            // The curve lasts the beat interval times the template's beats, divided by gameSpeed.
            // For example, 0.5 × 8 / 2 gives 2 seconds.
            this.SetDataTimeCurve(this.eleTemp.type,stime,(td*this.eleTemp.moveBeats)/BuyuManager.Inst.gameSpeed);
            
        }

        /// <summary>
        /// 检测是否可以点击区域
        /// </summary>
        /// <returns></returns>
        public bool CheckClick()
        {
            return this.CanClick&&(!this.Clicked);
        }

        private void updateStatus()
        {
            //当前元素贝塞尔曲线检测通过
            float ct = this.timeCurve.t;
            // One transition per frame, in a fixed order: 1 to 2 is tested before 0 to 1. Even if
            // a single frame jumps past both MinT and MaxT, the element is clickable for one frame
            // before the miss.
            if(ct >= this.movedata.MaxT && this.CheckStatus == 1)
            {
                this.CheckStatus = 2;
                this.OnHit();
                //需要通知qtemgr
                BuyuManager.Inst.QteMiss(this.clickPos);
                AppMain.Inst.SoundMgr.PlayEffectById(this.eleTemp.collisionSoundID);
                return;
            }
            if(ct >= this.movedata.MinT && this.CheckStatus == 0)
            {
                this.CheckStatus = 1;
                return;
            }
            
        }


        public bool CanClick
        {
            get
            {
                if(this.CheckStatus == 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 检测是否需要警示
        /// </summary>
        private void checkWarn()
        {
            if(!this.warned)
            {
                // The warning fires once t is within 0.01 below WarningT or past it. For example,
                // WarningT 0.65 warns from t = 0.64.
                float ct = this.timeCurve.t;
                if(ct > this.movedata.WarningT)
                {
                    this.warning();
                }
                else
                {
                    if(ct-this.movedata.WarningT>=-0.01f)
                    {
                        this.warning();
                    }
                }
            }
        }


        private void warning()
        {
            this.qteModel.OnWarning();
            this.warned = true;
        }



        public void OnTouchEnd()
        {
            this.qteModel.OnTouchEnd();
        }

        /// <summary>
        /// 点击开始
        /// </summary>
        public void OnTouchBegin()
        {
            // Ignored once clicked, or when no curve is running.
            if(!this.updateFlag)
            {
                return;
            }
            if(QteClickMgr.Inst.IsLine(this.eleTemp))
            {
                //只需要修改终点位置
                Debug.Log(this.gameObject.GetInstanceID().ToString()+"长按元素点击 "+Time.time);
                // A hold element moves its start anchor to the check point and extends the hold by
                // the curve time left. The curve is paused so the element stays where it was
                // touched.
                this.qteModel.SetTargetPos(this.timeCurve.GetCheckTPos(this.movedata.CheckT),this.movedata.CheckT,this.timeCurve.t);
                this.timeCurve.Pause();
            }
            //检测贝塞尔曲线时间点 1完美 0普通
            int score = SetScore();
            // Center-position elements stop their curve outright, even a hold element that was
            // just paused.
            if(this.clickPos==1)
            {
                this.timeCurve.Stop();
            }
            this.updateFlag = false;
            this.Clicked = true;
            this.qteModel.OnTouchBegin(score,this.clickPos);
        }

        private int SetScore()
        {
            float ct = this.timeCurve.t;
            int score = QteScoreMgr.Good;
            // Perfect when t lies within CheckRate of CheckT, otherwise Good. For example, CheckT
            // 0.8 and CheckRate 0.03 make 0.77 to 0.83 perfect.
            if(Mathf.Abs(ct-this.movedata.CheckT)<=this.movedata.CheckRate)
            {
                score = QteScoreMgr.Perfect;
            }

             return score;
        }

        /// <summary>
        /// 曲线到达最大思考时间
        /// </summary>
        private void curveOver()
        {
            // Hold elements get the off-screen exit, while tap elements are released at once.
            if(QteClickMgr.Inst.IsLine(this.eleTemp))
            {
                this.lineMoveOut();
            }
            else
            {
                this.useOver();
            }
        }

        /// <summary>
        /// 设置金币
        /// </summary>
        public void SetGold()
        {
            // Gold is not attached while the guide is active.
            if(!GameConst.isGuide)
            {
                this.qteModel.SetGold();
            }
        }

        /// <summary>
        /// 初始化化数据
        /// </summary>
        /// <param name="temp"></param>
        public void Init(BuyuElementTemp temp)
        {
            // Resets the element to unused and parked. It keeps the previous qteModel, so SetData
            // must still run before use.
            this.eleTemp = temp;
            this.timeCurve.Stop();
            this.updateFlag = false;
            this.UseFlag = false;
            this.Clicked = false;
            this.hited = false;
            this.CheckStatus = 0;
            this.warned = false;
            this.transform.position = cacheVec;
        }

    }
}

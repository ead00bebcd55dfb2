/*
 * Runs one fishing round as a singleton. Init prepares fish data, scene, sounds, gold pool, music
 * template, speed and the sorted beat list. ReadyGo starts the music through EnterQte and turns on
 * Gameing and tickFlag. Tick, called every frame, spawns each beat whose time has come, but
 * element ids 997, 998 and 999 trigger fish actions instead of QTE models. Cue 999 starts the jump
 * (GameStatus 1), a successful fish click starts the end show (GameStatus 2), and QteRoundOver
 * ends in success, while ship hp running out ends in failure. Dispose tears everything down and
 * clears the instance so the next Inst is fresh.
 */
using FairyGUI;
using Game;
using System;
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity;
using DG.Tweening;

namespace Game
{
    public class BuyuManager
    {
        static BuyuManager _inst;

        #region 场景元素

        public UnityEngine.GameObject scene;
        public ShipRoleModel shiproleModel;

        public FishBuyuModel bigFishModel;
        #endregion

        #region 数据

        /// <summary>
        /// While false, Tick spawns nothing. It is cleared on pause, at the end of the music, on
        /// failure and on success.
        /// </summary>
        bool tickFlag;

        #region qte相关

        public bool Gameing = false;         // 正在捕鱼中 战斗也算
        public float timediff;               // 每节拍时间
        public int hard;                          //捕鱼难度

        /// <summary>
        /// 当前的大鱼
        /// </summary>
        public FishData BigFishData;
        ShipData shipdata;
        /// <summary>
        /// Must be set before Init, which builds BigFishData and the analytics call from it.
        /// </summary>
        public int FishId = -1;

        /// <summary>
        /// Built on first use from the player's current ship, then reused for the rest of this
        /// manager's life.
        /// </summary>
        public ShipData Shipdata
        {
            get
            {
                if (shipdata == null)
                {
                    shipdata = new ShipData().CreateByTemp(AppMain.Inst.ConfigMgr.ShipConfig.Get(GlobalData.Player.ShipId));
                }
                return shipdata;
            }
        }
        public QteScoreMgr ScoreMgr;

        /// <summary>
        /// 当前音乐播放到的时间
        /// </summary>
        public float endTime = 0;

        public HitEffectMgr EffectMgr;
        #endregion

        /// <summary>
        /// Set by setSpeed to the configured speed divided by the song's BPM. LoadBeatData divides
        /// lead times by it, so a larger speed gives a shorter lead.
        /// </summary>
        public float gameSpeed = 1;

        #region 音乐数据
        List<BuyuBeatData> qteBeatData;    // 游戏数据表
        FishingBgmTemp bgmTemp;            // 背景bgm模板表

        float curMusicTime;                // 当前音乐播放到的时间
        /// <summary>
        /// Music time in whole milliseconds. It is the unit of both beat createTime and
        /// musicLength.
        /// </summary>
        int curMusicIntTime;               //当前音乐时间的int值
        /// <summary>
        /// The beat list is sorted, so every beat before this index has already been spawned.
        /// </summary>
        int nextPlayIndex;                 // 下一个等待播放的节拍

        float startMusicTime;              // 音乐开始时间
        #endregion

        /// <summary>
        /// 0 means normal QTE play, 1 means the fish is jumping after cue 999, and 2 means the end
        /// show is running. ShowQteScore routes taps by this value.
        /// </summary>
        public int GameStatus;
        public NormalEndShow EndShow;

        public GameObjectPool GoldPool;
        public bool isPlaying;

        /// <summary>
        /// The music time in seconds at which the end show should finish. It is set when cue 999
        /// spawns.
        /// </summary>
        float endShowTime;
        /// <summary>
        /// Starts at 0, so the first Tick that reaches checkMoveElement spawns a moving model at
        /// once.
        /// </summary>
        float nextCreateTime;
        public float EndDealyTime = 2;
        #endregion

        public BuyuManager()
        {
        }

        public static BuyuManager Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new BuyuManager();
                }
                return _inst;
            }
        }

        #region get set
        public float StartMusicTime
        {
            get { return startMusicTime; }
        }
        #endregion

        #region 初始化游戏
        public void Init()
        {
            UnityEngine.Debug.Log("init buyu " + FishId);
            // 更改菜单选择栏
            AppMain.Inst.ViewMgr.GetView<MenuPanel>("MenuPanel").ChangePage(3);

            // Must come before the music lookup below, which indexes the fish template's
            // per-difficulty bgm ids by hard.
            BigFishData = createFishDataById(FishId);

            CreateGameObjects();

            preLoadSound();
            EffectMgr = new HitEffectMgr();

            GoldPool = AppMain.Inst.PoolMgr.CreatePool("GoldPool", 3, 10, AppMain.Inst.ModelMgr.CreateGold());


            GlobalData.Player.PStatus = PlayerStatus.Fishing;

            // 背景音乐
            bgmTemp = AppMain.Inst.ConfigMgr.FishingBgmConfig.Get(BigFishData.Temp.fishingBgmId[hard]);

            // 计算玩家适应的速度
            setSpeed(AppMain.Inst.ConfigMgr.GameConfig.Get(1).speed[GameConst.GameSpeedIndex]);
            // 加载金币图片
            GoldModel.LoadTex2d();

           CreateQteDataArray();
            
            TakingDataRoot.Inst.StartBuyu(FishId, hard);
        }

        void setSpeed( int speed )
        {
            // The BPM string is parsed with the invariant culture, so a value like "192.5" reads
            // the same on any device locale. Invalid text throws.
            float bpm = float.Parse(bgmTemp.musicBPM, CultureInfo.InvariantCulture);
            // For example, speed 120 with BPM 192 gives gameSpeed 0.625.
            gameSpeed = speed / bpm;
        }

        public void BuyuExit()
        { 
            if(AppMain.Inst.ViewMgr.CheckViewCreated("BuyuResumePanel"))
            {
                AppMain.Inst.ViewMgr.GetView<BuyuResumePanel>("BuyuResumePanel").Dispose();
            }
            // Any results panel is disposed first, then the whole round.
            Dispose();
        }

        /// <summary>
        /// Stops play, plays the death effects and fades the music, then calls BuyuFailed once
        /// after 1 second. Dispose removes that timer if the round is torn down first.
        /// </summary>
        private void PlayFailedAct()
        {
            Gameing = false;
            tickFlag = false;
            AppMain.Inst.SoundMgr.PlayEffectById(33);
            shiproleModel.PlayDead();
            AppMain.Inst.SoundMgr.FadeToMute();

            Timers.inst.Add(1f, 1, BuyuFailed);
        }

        public void BuyuFailed(object o = null)
        {
            // The failure is reported with progress 0.
            TakingDataRoot.Inst.FaileBuyu(FishId, hard, 0);

            JiesuanPanel jp = AppMain.Inst.ViewMgr.GetView<JiesuanPanel>("JiesuanPanel");
            // BuyuProgress gives the share of the song played, as a whole percent.
            jp.ShowByFailed(ScoreMgr, BuyuProgress, BigFishData);
        }

        private void buyuSuc()
        {
            // Records the result and feeds achievements and quests before the results panel shows.
            // Hiding that panel calls Dispose.
            TakingDataRoot.Inst.CompleteBuyu(FishId, hard);

            checkOthers();

            JiesuanPanel jp = AppMain.Inst.ViewMgr.GetView<JiesuanPanel>("JiesuanPanel");
            jp.ShowBySuc(ScoreMgr, BigFishData.Temp.money[hard], BigFishData);
            jp.SetHideCb(Dispose);
        }

        private void checkOthers()
        { 
            // add achieve
            AchieveMgr.Inst.achieveSave.Check(1, 1);
            if (ScoreMgr.AllCombo)
            {
                AchieveMgr.Inst.achieveSave.Check(3, BigFishData.id);
            }

            // add quest
            QuestMgr.CheckQuest(QuestMgr.QuestType_Buyu, 1, BigFishData.id, hard);
            QuestMgr.CheckQuest(QuestMgr.QuestType_Combo, ScoreMgr.maxCombo, BigFishData.id, hard);
            QuestMgr.CheckQuest(QuestMgr.QuestType_Hp, Shipdata.HpStaus, BigFishData.id, hard);
            QuestMgr.CheckQuest(QuestMgr.QuestType_Hit, ScoreMgr.HitCount, BigFishData.id, hard);
            QuestMgr.CheckQuest(QuestMgr.QuestType_Score, ScoreMgr.Score, BigFishData.id, hard);

            // Also updates the home record for this fish and song with score, level and combo
            // state.
            GlobalData.Player.HomeData.CheckFish(BigFishData.id, bgmTemp.id, 1, ScoreMgr.Score, ScoreMgr.GetLevel(), ScoreMgr.AllCombo);
        }

        private FishBuyuModel createFishModel(FishData data)
        {
            var main = AppMain.Inst.ModelMgr.CreateFish(data.model);
            FishBuyuModel model = main.AddComponent<FishBuyuModel>();
            model.SetFish(data);
            return model;
        }

        public void CreateGameObjects()
        {
            // create scene
            AppMain.Inst.ModelMgr.CreateWeather();
            scene = AppMain.Inst.ModelMgr.CreateBuyu();

            // The built scene must contain an object named "ShipRole". Otherwise Find returns null
            // and the next call throws.
            shiproleModel = UnityEngine.GameObject.Find("ShipRole").GetComponent<ShipRoleModel>();
            shiproleModel.SetSkin(GlobalData.Player.ShipId);
        }

        public SkeletonAnimation ShipAnimation
        {
             get { return shiproleModel.GetShipAnim(); }
        }

        /// <summary>
        /// 创建Qte数点数组
        /// </summary>
        public void CreateQteDataArray()
        {
            // 节拍时间 0.15625
            float bpm = float.Parse(bgmTemp.musicBPM, CultureInfo.InvariantCulture);
            // Half a beat in seconds. For example, BPM 192 gives 60 / 384 = 0.15625.
            timediff = 60 / (bpm * 2);

            List<int> initList = new List<int>();
            qteBeatData = BuyuConst.LoadBeatData(bgmTemp.id, timediff, ref initList);

            // pre load qte
            QteModelMgr.Init(initList);

        }
        #endregion


        #region qte Game

        public void EnterQte()
        {
             UnityEngine.Debug.Log("播放音乐");
            // 播放音乐
            startMusicTime = UnityEngine.Time.time + GameConst.QteDealyTime;

            // The delay is added twice. For example, Time 10, delay 2 and length 60000 ms give a
            // start of 12 and an end of 74.
            endTime = startMusicTime + bgmTemp.musicLength / 1000f + GameConst.QteDealyTime;

            AppMain.Inst.SoundMgr.PlayBackGroundById(bgmTemp.musicID, false, false);

            BuyuPanel.startTime = UnityEngine.Time.time;

            // The total for scoring comes from the beat list with timediff rounded up to whole
            // milliseconds.
            ScoreMgr = new QteScoreMgr(UIUtils.CalcBuyuAllCount(qteBeatData, UnityEngine.Mathf.CeilToInt(timediff * 1000)));

        }

        public void Tick()
        {
            if (!Gameing)
            { 
                return;
            }

            // Music time is updated before the tickFlag check, so it stays current for end-show
            // timing even when spawning has stopped.
            curMusicTime = UnityEngine.Time.time - startMusicTime;

            if (!tickFlag)
            {
                return;
            }

            curMusicIntTime = (int)(curMusicTime * 1000);

            // Once the song's length has passed, tickFlag is cleared and spawning stops. Gameing
            // stays on, so taps still work.
            if (curMusicIntTime > bgmTemp.musicLength)
            {
                UnityEngine.Debug.Log("时间结束");
                tickFlag = false;
                return;

            }
            checkMoveElement();
           
            // 播放完毕的时候不做处理
            if (nextPlayIndex >= qteBeatData.Count)
            {
                return;
            }

            // The list is sorted, so if the next beat is not due, none after it are either.
            if (curMusicIntTime < qteBeatData[nextPlayIndex].createTime)
            {
                return;
            }

            // Spawns every beat due this frame, so a long frame catches up. For example, with
            // beats at 1000, 1100 and 1500 ms and music time 1200, the first two spawn and
            // nextPlayIndex becomes 2.
            for (int i = nextPlayIndex; i < qteBeatData.Count; i++)
            {
                // 遍历检查是否需要播放
                // 时间作为数据
                if (curMusicIntTime >= qteBeatData[i].createTime)
                {
                    createQteModel(qteBeatData[i].eleId, qteBeatData[i].length, qteBeatData[i].createTime);
                    nextPlayIndex = i + 1;
                }
                else
                {
                    // 无
                    break;
                }
            }
        }

        /// <summary>
        /// qte结束以成功的方式结束
        /// </summary>
        public void QteRoundOver()
        {
            // Does nothing if the fish is already dead, which also blocks a second success from
            // the end-show and timer paths, or if the ship has sunk and the round is lost.
            if (!BigFishData.isLife || !Shipdata.IsLife)
            {
                return;
            }
           
            // Both flags are cleared first, so Tick and taps stop before results or the guide
            // panel appear.
            Gameing = false;
            tickFlag = false;

            if (!GameConst.isGuide)
            {
                buyuSuc();
            }
            else
            {
                // In guide mode no rewards are given. The guide panel gets the score and the round
                // is disposed at once.
                AppMain.Inst.ViewMgr.GetView<GuideTextPanel>("GuideTextPanel").Score = Inst.ScoreMgr.curScore;
                AppMain.Inst.ViewMgr.GetView<GuideTextPanel>("GuideTextPanel").ShowByType(2);
                Inst.Dispose();
            }
        }

        /// <summary>
        /// 展示反馈特效
        /// </summary>
        /// <param name="type"></param>
        public void ShowQteScore(int type)
        {
            if (!Gameing)
            {
                return;
            }

            switch (GameStatus)
            { 
                case 0:
                    QteClickMgr.Inst.TouchBegin(type);
                    break;
                case 1:
                    QteClickMgr.Inst.TouchBegin(type);
                    // Only when OnClick reports true does the round move to the end show, with the
                    // exclamation mark hidden.
                    if (bigFishModel.OnClick())
                    {
                        shiproleModel.SetTanhao(false);
                        GameStatus = 2;
                        EndShow = Inst.scene.AddComponent<NormalEndShow>();

                        UnityEngine.Debug.Log("进入endshow 的当前音乐时间  " + curMusicTime);

                        // endShowTime
                        EndShow.SetRoles(Inst.shiproleModel.Rolemodel, Inst.bigFishModel, endShowTime - curMusicTime);
                        EndShow.Enter();
                    }
                    break;
                case 2:
                    // Every tap in this stage is a punch in the end show.
                    EndShow.CatAttack();
                    break;
            }
        }

        public void QteTouchEnd(int type)
        {
            if (!Gameing)
            {
                return;
            }
            QteClickMgr.Inst.TouchEnd(type);
        }

        /// <summary>
        /// 大鱼扣除血量
        /// </summary>
        /// <param name="type"></param>
        public void ShipRoleAttack(int type)
        {
            // 如果是进行战斗中
            if (bigFishModel != null && bigFishModel.OnClick())
            { 
                return;
            }

        }

        public FishData createFishDataById(int id)
        {
            FishTemp temp = AppMain.Inst.ConfigMgr.FishConfig.Get(id);

            FishData data = new FishData();
            data.CreateByTemp(temp);
            return data;
        }

        public void CreateBigFish()
        {
            // BigFishData must already exist, so Init has to run first.
            bigFishModel = createFishModel(BigFishData);

            int speed = AppMain.Inst.ConfigMgr.GameConfig.Get(1).speed[GameConst.GameSpeedIndex];
            // 根据节奏设置速度   0.15625   帧时间 55ms*15帧/3408帧，1帧的时间55ms
            bigFishModel.SetActionSpeed((speed)/83.19f);
        }

        public void CreatedAnim()
        {
            // 怪鱼出场
            bigFishModel.transform.position = new UnityEngine.Vector3(0, bigFishModel.RootY, -80);
            bigFishModel.PlayHeadUp();
            shiproleModel.SetTanhao(true);
            shiproleModel.PlaySuprise();
        }

        public void preLoadSound()
        {
            var qteSound = AppMain.Inst.ConfigMgr.GameConfig.Get(1).preLoadSoundID;
            foreach (var soundId in qteSound)
            {
                AppMain.Inst.SoundMgr.LoadQteSound(soundId);
            }
        }

        /// <summary>
        /// EnterQte sets startMusicTime before Gameing and tickFlag are turned on, so the first
        /// Tick measures from the new start.
        /// </summary>
        public void ReadyGo()
        {
            isPlaying = true;
            shiproleModel.PlayFDefault();
            shiproleModel.SetTanhao(false);

            EnterQte();

            // The fish crosses to its play position in 8 half-beats. For example, 0.15625 × 8 =
            // 1.25 seconds.
            bigFishModel.MoveToTarget(new UnityEngine.Vector3(600, bigFishModel.RootY, -80), timediff * 8);

            WeatherMgr.Inst.ChangeWaveSpeed(true);

            tickFlag = true;

            Gameing = true;

        }

        /// <summary>
        /// Spawns a moving model on a random delay of RandomUtil.Random(5, 10) seconds. It runs
        /// only while beats are being scheduled.
        /// </summary>
        void checkMoveElement()
        {
            if (UnityEngine.Time.time >= nextCreateTime)
            {
                QteModelMgr.GetMoveModel();
                nextCreateTime = UnityEngine.Time.time + RandomUtil.Random(5, 10);
            }
        }

        /// <summary>
        /// 创建一个qte模型
        /// </summary>
        /// <param name="eleid"></param>
        /// <param name="holdTime">应该按下的时间</param>
        /// <param name="createtime"></param>
        void createQteModel(int eleid, int holdTime, float createtime)
        {
            if (eleid == 998)
            {
                UnityEngine.Debug.Log("998 移动到指定位置");
                // Cue 998 resets timeScale to 1 and moves the fish away in two half-beats.
                UnityEngine.Time.timeScale = 1;
                bigFishModel.MoveToTarget(new UnityEngine.Vector3(1788, bigFishModel.RootY, -80), timediff * 2);
                return;
            }
            if (eleid == 999)
            {
                UnityEngine.Debug.Log("999时  时间 " + curMusicTime);
                shiproleModel.SetTanhao(true);
                shiproleModel.PlaySuprise();

                // 这里应该是fish跳出去变红的时间 再做打签的处理
                // 时间是会动态的
                endShowTime = AppMain.Inst.ConfigMgr.BuyuElementConfig.Get(999).moveBeats * timediff + (createtime + holdTime) / 1000;
                UnityEngine.Debug.Log("EndShow 结束时间  " + endShowTime);
                // Moves the round into the jump stage right away.
                endMoveOver();

                return;
            }
            if (eleid == 997)
            {
                // Cue 997 only plays a random fish action.
                bigFishModel.FishRandomAct();
                return;
            }

            BuyuElementTemp eleTemp = AppMain.Inst.ConfigMgr.BuyuElementConfig.Get(eleid);
            // Passes the absolute Time.time of the hit. For example, a start of 12 and a
            // createtime of 1375 ms give 13.375.
            QteModelMgr.GetModel(eleTemp, startMusicTime + createtime / 1000, timediff, holdTime);
        }

        /// <summary>
        /// Runs when the jump curve ends with no catch. It ends the round through QteRoundOver
        /// after EndDealyTime seconds, and Dispose cancels this timer.
        /// </summary>
        void jumpFaildOver()
        {
            UnityEngine.Debug.Log("没有打中,且曲线移动结束");
            Timers.inst.Add(EndDealyTime, 1, overBuyu);
        }

        private void JumpFaild()
        {
            UnityEngine.Debug.Log("大于跳出去了" + UnityEngine.Time.time);
            shiproleModel.SetTanhao(false);
        }
        private void overBuyu(object o= null)
        { 
            QteRoundOver();
        }

        private void endMoveOver()
        {
            UnityEngine.Debug.Log("开始跳跃 改变捕鱼阶段");
            // Stage 1 makes the next tap test OnClick on the fish in ShowQteScore.
            GameStatus = 1;
            bigFishModel.JumpToShip(jumpFaildOver, JumpFaild);
        }
        #endregion

        /// <summary>
        /// 计算鱼打中的血量
        /// </summary>
        public void CalcShipHp()
        {
            // 血量会死，死了为游戏结束  失败条件
            if (!Shipdata.IsLife)
            {
                return;
            }

            Shipdata.CurHp -= BigFishData.Temp.attack;

            shiproleModel.PlayFbeHit();

            if (!shipdata.IsLife)
            {
                AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").PauseGame();
                tickFlag = false;
                PlayFailedAct();
           }
        }
        #region pause ui Potion

        /// <summary>
        /// Setting timeScale to 0 freezes Time.time, so music time and the scheduled hit times stay
        /// in step with the paused music. ResumeGame undoes each step.
        /// </summary>
        public void PauseGame()
        {
            UnityEngine.Debug.Log("PauseGame");
            isPlaying = false;
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").PauseGame();
            AppMain.Inst.SoundMgr.PauseBackGroud();
            tickFlag = false;
            UnityEngine.Time.timeScale = 0f;
        }

        public void ResumeGame()
        {
            UnityEngine.Debug.Log("ResumeGame");
            isPlaying = true;
            AppMain.Inst.SoundMgr.ResumeBackGroud();
            tickFlag = true;
            UnityEngine.Time.timeScale = 1f;
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").ResumeGame();
        }
        #endregion

        #region UIView
        public void ShowQteScore(int type, int pos)
        {
            ScoreMgr.SetScore(type);

            int l2 = GameConst.QteLevelUp2;
            int l3 = GameConst.QteLevelUp3;
            // A combo in [l2, l3) gives level 2 and a combo of at least l3 gives level 3. Below l2
            // the level is unchanged; misses drop it back to 1.
            if (ScoreMgr.comboCount >= l2 && ScoreMgr.comboCount < l3)
            {
                shiproleModel.LevelUp(2);
            }
            if (ScoreMgr.comboCount >= l3)
            {
                shiproleModel.LevelUp(3);
            }

            AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").PlayClick(type,pos);

            showClickCount();
        }

        /// <summary>
        /// 不再点击长线
        /// </summary>
        public void StopLine()
        {
            shiproleModel.Onhit();
            // A released hold line counts as a miss with false. QteMiss passes true. Both reset
            // the level to 1.
            ScoreMgr.SetMiss(false);
            shiproleModel.LevelUp(1);
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").LineMiss();
        }
        public void QteMiss(int pos)
        {
            shiproleModel.Onhit();
            ScoreMgr.SetMiss(true);
            shiproleModel.LevelUp(1);
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").PlayMiss(pos);
        }

        private void showClickCount()
        {
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").PlayClickCount(ScoreMgr.ClickCount);
        }

        #endregion

        public void DeadUp()
        {
            bigFishModel.DeadUpToSean(new UnityEngine.Vector3(-200, -1200, -80), new UnityEngine.Vector3(-200, bigFishModel.RootY, -80));    
        }

        public int BuyuProgress
        {
            get 
            {
                // Integer percent of the song played. For example, 30000 of 60000 ms gives 50. A
                // musicLength of 0 throws DivideByZeroException.
                return curMusicIntTime * 100 / bgmTemp.musicLength;
            }
        }
        public void Dispose()
        {

            // Pending end and failure timers are removed so they cannot fire on a round that has
            // been torn down.
            Timers.inst.Remove(overBuyu);
            Timers.inst.Remove(BuyuFailed);
            GoldPool.DisposePool();
            Shipdata.CurHp = Shipdata.maxHp;
            WeatherMgr.Inst.Dispose();
            QteModelMgr.Dispose();
            UnityEngine.Debug.Log("buyu dispose");
            AppMain.Inst.ViewMgr.GetView<BuyuPanel>("BuyuPanel").Dispose();
            AndroidSoundMgr.UnloadSounds();
            AppMain.Inst.SoundMgr.StopBackGround();

            if (qteBeatData != null)
            { 
                qteBeatData.Clear();
                qteBeatData = null;
            }

            if (EffectMgr != null)
            {
                EffectMgr.Dispose();
            }

            // Destroying the scene also destroys the NormalEndShow attached to it.
            UnityEngine.Object.Destroy(scene);

            // Cleared last, so the next Inst access builds a fresh manager with fresh state.
            _inst = null;

        }
    }
}

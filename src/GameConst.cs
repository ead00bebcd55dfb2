/*
 * Gathers the game's shared constants and global settings. ActionConst and the two small constant
 * classes hold string keys. GameConst copies tuning values from game config entry 1 when Init is
 * called, and exposes player preferences that are read from and written back to AppMain's SaveMgr.
 * AndroidSoundMgr keeps a static map from music config ids to the ids returned by
 * AndroidSoundPlayer, so each sound is loaded once, played many times and released together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ActionConst
    {


        public const string FDefault = "fDefault";
        public const string FAct = "fAct";

        public const string FDeadth = "fDeath";
        public const string fDeathBody = "fDeathBody";

        public const string SDefault = "sDefault";
        public const string SPretend = "sPretend";
        public const string SSurprise = "sSurprise";
        public const string STwist = "sTwist";

        public const string SEsacpe = "sEsacpe";
        public const string SDeath = "sDeath";
        public const string SDeadBody = "sDeadBody";

        public const string SHeavyAttack = "sHeavyAttack";

        public const string SQteSmall = "sQteSmall";
        public const string SQteBig = "sQteBig";

        public const string SAttack = "sAttack";
        public const string SQteStart = "sQteStart";

        public const string SBeHit = "sBeHit";
        public const string SBeHit4 = "sBeHIt4";
        public const string SAttack4 = "sAttack4";

        public const string ETwistEvent = "eventTwist";

        public const string SSpeedup = "sSpeedup";


        //===========
        public const string FBait = "fBait";
        public const string FDefeat = "fDefeat";
        public const string FSurprise = "fSurprise";

        public const string SDefeat = "sDefeat";

        public const string SQteShowEnd = "sQteShowEnd";
        public const string SHit = "sHit";

        public const string QteStart = "qteStart";









        //==============

        public const string NpcStay = "stand";
        public const string FishUp = "fishup";
        public const string FishUpOther = "fishupother";

        public const string FQteUp1 = "fQteUp1";
        public const string FQteUp2 = "fQteUp2";
        public const string FQteUp3 = "fQteUp3";







        public const string FHit = "fHit";
        public const string FEndJump = "fEndJump";

        /// <summary>
        /// Shares the value "qteStart" with QteStart, so the two constants compare equal.
        /// </summary>
        public const string UPEventStart = "qteStart";
        public const string UPEventEnd = "qteEnd";


    }

    public class GameConst
    {
        /// <summary>
        /// These defaults apply only until Init overwrites them from config.
        /// </summary>
        public static int CritNeedTimes = 0;



        public static int CritScale = 1;
        public static int PerHitScale = 2;

        public static int FreeShipId;

        public static float NightChangeTime = 10f;
        public static float EveningChangeTime = 3f;

        public static int AchieveVersion = 0;

        public static int QteLevelUp2 = 50;
        public static int QteLevelUp3 = 50;

        private static int gameSpeedIndex = 1;
        /// <summary>
        /// Plain in-memory value; unlike the preferences below, it is neither saved nor broadcast.
        /// </summary>
        public static int GameSpeedIndex
        {
            get
            {
                return gameSpeedIndex;
            }
            set
            {
                gameSpeedIndex = value;
            }
        }


        /// <summary>
        /// Needs ConfigMgr to be loaded first; comboChange must have at least two entries or the
        /// indexing throws.
        /// </summary>
        public static void Init()
        {
            GameConfigTemp temp = AppMain.Inst.ConfigMgr.GameConfig.Get(1);
            PerHitScale = temp.perfectAttack;
            CritScale = temp.constantAttack;
            CritNeedTimes = temp.perfectNeedTimes;
            FreeShipId = temp.freeShip;

            QteLevelUp2 = temp.comboChange[0];
            QteLevelUp3 = temp.comboChange[1];


        }


        /// <summary>
        /// Every read goes to SaveMgr with no cache. A saved value of zero or less is replaced by
        /// 0.2, written back and returned, so callers never get a non-positive delay.
        /// </summary>
        public static float QteDealyTime
		{
			get
			{
				float dealy = AppMain.Inst.SaveMgr.GetFloat (SaveConst.SAVE_QTE_DEALY);
				
				if (dealy <= 0) {
					QteDealyTime = 0.2f;
					dealy = 0.2f;
				}
				return dealy;
			}
			set
			{
				AppMain.Inst.SaveMgr.SetFloat (SaveConst.SAVE_QTE_DEALY, value);
			}
		}


        /// <summary>
        /// Zero means "not read yet", so the getter loads from SaveMgr only while the cache is
        /// zero.
        /// </summary>
        private static int clickRange = 0;



        public static int ClickRangeType
        {

            get
            {
                if (clickRange == 0)
                {
                    clickRange = AppMain.Inst.SaveMgr.GetInt("ClickRange");

                    // A stored -1 becomes the default 1 and is saved at once. A stored 0 leaves
                    // the cache at zero, so every later read goes back to SaveMgr.
                    if (clickRange == -1)
                    {
                        clickRange = 1;
                        AppMain.Inst.SaveMgr.SetInt("ClickRange", clickRange);
                    }
                }


                return clickRange;
            }
            // Saves before dispatching "ChangeClickRange", so listeners that read the property see
            // the new value.
            set
            {
                clickRange = value;

                AppMain.Inst.SaveMgr.SetInt("ClickRange", clickRange);

                GEventCenter<string>.Inst.DispatchEvent("ChangeClickRange", null);
            }
        }


        /// <summary>
        /// Same lazy-cache scheme as clickRange, stored under the "HitPoint" key.
        /// </summary>
        static int isHideHitPoint = 0;

        public static int IsHideHitPoint
        {

            get
            {
                if (isHideHitPoint == 0)
                {
                    isHideHitPoint = AppMain.Inst.SaveMgr.GetInt("HitPoint");
                    if (isHideHitPoint == -1)
                    {
                        isHideHitPoint = 1;
                        AppMain.Inst.SaveMgr.SetInt("HitPoint", isHideHitPoint);
                    }
                }


                return isHideHitPoint;
            }
            // Saves, then dispatches "ChangeHitPoint" with a null payload.
            set
            {
                isHideHitPoint = value;

                AppMain.Inst.SaveMgr.SetInt("HitPoint", isHideHitPoint);

                GEventCenter<string>.Inst.DispatchEvent("ChangeHitPoint", null);
            }
        }



        public static bool isGuide = false;

    }

    public class PoolName
	{
        public const string GoldPool = "GoldPool";

	}

    public class SaveConst
	{
		public const string SAVE_PLAYER = "save_player";
        public const string SAVE_QTE_DEALY = "qte_dealy";
        
	}


    public class AndroidSoundMgr
    {
        /// <summary>
        /// Created on first use by LoadSound or PlaySound; keys are music config ids, values are
        /// the player's sound ids.
        /// </summary>
        private static Dictionary<int, int> soundDic;



        public AndroidSoundMgr()
        {

        }

        /// <summary>
        /// Does nothing for an id that is already loaded; otherwise loads
        /// "Resources/Sounds/&lt;config name&gt;.wav" and records the returned id.
        /// </summary>
        public static void LoadSound(int id)
        {
            Debug.Log("loadSound "+id);

            if (soundDic == null)
            {
                soundDic = new Dictionary<int, int>();
            }

            if (soundDic.ContainsKey(id))
                return;

            MusicTemp temp = AppMain.Inst.ConfigMgr.MusicConfig.Get(id);

            int sId = AndroidSoundPlayer.loadSound("Resources/Sounds/"+ temp.name + ".wav");

            soundDic.Add(id, sId);

        }
        public static void PlaySound(int id)
        {
            Debug.Log("PlaySound " + id);
            if (soundDic == null)
            {
                soundDic = new Dictionary<int, int>();
            }

            // Volume is the config's volumePower as a percentage times the effect volume; for
            // example, 80 with EffectVol 0.5 plays at 0.4.
            if (soundDic.ContainsKey(id))
            {
                MusicTemp temp = AppMain.Inst.ConfigMgr.MusicConfig.Get(id);

                float volumeNoramlized = temp.volumePower / 100f;

                AndroidSoundPlayer.playSound(soundDic[id], volumeNoramlized * AppMain.Inst.SoundMgr.EffectVol);

            }
            else
            {
                // LoadSound adds the id to the map, so the recursive call takes the play branch
                // and stops.
                LoadSound(id);
                PlaySound(id);

            }
        }




        /// <summary>
        /// Releases every loaded sound, then empties the map, so a later PlaySound loads the sound
        /// again.
        /// </summary>
        public static void UnloadSounds()
        {

            if (soundDic == null)
            {
                Debug.Log("soundDic is null");
                return;
            }

            foreach (int sId in soundDic.Values)
            {
                AndroidSoundPlayer.unloadSound(sId);
            }

            soundDic.Clear();
        }


    }
}

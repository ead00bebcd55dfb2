/*
 * Declares plain data templates, one class per config table, each a set of public fields that
 * inherits an integer id from ConfigBaseTemp. The classes hold no logic. Other code looks a
 * template up by id and reads its fields: QuestData and QuestMgr do this with QuestTemp through
 * ConfigMgr.QuestConfig.Get, and WeatherAnim reads DayNightTemp.path. Array fields may be empty,
 * and the quest code relies on this, because an empty nextquest marks the last quest of its chain.
 */
using UnityEngine;
using Game;

namespace Game
{
    /// <summary>
    /// Base of every template in this file. id is the key that lookups such as QuestConfig.Get(id)
    /// match, and QuestData copies it into its own id when it is built from a template.
    /// </summary>
    [System.Serializable]
    public class ConfigBaseTemp
    {
        public int id;
    }

    public class AchieveTemp : ConfigBaseTemp
    {
        public int sort;
        public string name;
        public string desc;
        public string icon;
        public int type;
        public int needType;
        public int typeTarget;
        public int times;
        public int awardType;
        public int award;
    }

    public class BaitTemp : ConfigBaseTemp
    {
        public string name;
        public string desc;
        public string icon;
        public string pic;
        public int[] smallFishCount;
        public int[] bigFishCount;
        public int[] bigFishID;
        public int wave;
        public int baitType;
    }

    public class BeatsForFishingTemp : ConfigBaseTemp
    {
        public int[] beatSky;
        public int[] beatSea;
    }

    public class BeatsTemplateTemp : ConfigBaseTemp
    {
        public int[] beats;
        public int bpm;
        public int preAnimation;
    }

    public class BuyuBeatTemp : ConfigBaseTemp
    {
        public int time;
        public int elementID;
        public int holdTime;
    }

    public class BuyuElementTemp : ConfigBaseTemp
    {
        public int type;
        public string modelName;
        public int idleSoundID;
        public int collisionSoundID;
        public int warningSoundID;
        public int hitSoundID;
        public int moveBeats;
        public int preBeats;
        public int clickType;
        public int clickPos;
        public int curveType;
    }

    public class CatSoundTemp : ConfigBaseTemp
    {
        public string animation;
        public int soundID;
    }

    public class CNTemp : ConfigBaseTemp
    {
        public string word;
    }

    public class DayNightTemp : ConfigBaseTemp
    {
        public string skyImage;
        public string seaImage;
        public int time;
        public int nextID;
        /// <summary>
        /// WeatherAnim.ChangeWeather loads the Spine data asset found at "Model/Sky/" followed by
        /// this value.
        /// </summary>
        public string path;
    }

    public class DropTemp : ConfigBaseTemp
    {
        public int noDrop;
        public int[] dropItem;
        public int[] dropWeight;
    }

    public class ElementTrackTemp : ConfigBaseTemp
    {
        public int[] startPos;
        public int[] centerPos;
        public int[] endPos;
        public string goodStart;
        public string goodEnd;
        public string hitTime;
        public string perfectRate;
        public string warningTime;
    }

    public class FishGearTemp : ConfigBaseTemp
    {
        public string[] itemid;
    }

    public class FishingBgmTemp : ConfigBaseTemp
    {
        public int musicID;
        public int musicLength;
        public string musicBPM;
        public int[] previewMusic;
        public string musicName;
        public int fishingLevel;
    }

    public class FishTemp : ConfigBaseTemp
    {
        public string name;
        public string desc;
        public string icon;
        public string model;
        public int[] scale;
        public int length;
        public int attack;
        public int[] money;
        public int dropID;
        public int fishingLevel;
        public int firstBlood;
        public int[] fishingBgmId;
        public int dayTimeId;
        public string musicName;
        public int[] coin;
        public int[] endJumpParam;
        public int openNeed;
    }

    public class GameConfigTemp : ConfigBaseTemp
    {
        public int baitNum;
        public int dayTime;
        public int freeShip;
        public int perfectNeedTimes;
        public int perfectAttack;
        public int constantAttack;
        public int[] fishingFailWord;
        public int initialQuest;
        public int[] speed;
        public int[] comboChange;
        public int[] guideGroup1;
        public int[] guideGroup2;
        public int[] guideGroup3;
        public int[] guideGroup4;
        public int[] guideGroup5;
        public int[] guideScore;
        public int guideFishId;
        public int[] preLoadSoundID;
        public int initMoney;
        public string[] scenery;
    }

    public class GuideTemp : ConfigBaseTemp
    {
        public string time;
        public int[] func;
        public string desc;
    }

    public class MusicTemp : ConfigBaseTemp
    {
        public string name;
        public int loop;
        public int volumePower;
    }

    public class PortNPCTemp : ConfigBaseTemp
    {
        public string name;
        public string model;
        public string tipAction;
        public int[] position;
        public int[] talkID;
        public int[] talkPosition;
        public int[] picSize;
        public int tip;
        public int isAnim;
    }

    public class PortTemp : ConfigBaseTemp
    {
        public string name;
        public int[] position;
        public int[] positionMath;
        public int[] portFunc;
        public int[] nofunc;
    }

    public class QteTemp : ConfigBaseTemp
    {
        public int[] scareTime;
        public int tipTimes;
        public int tipTimeScale;
        public int tipSleepTime;
        public int constantTime;
    }

    public class QuestTemp : ConfigBaseTemp
    {
        /// <summary>
        /// Compared with the ctype passed to QuestData.Check. A report of any other type never
        /// increments the quest's counter.
        /// </summary>
        public int questType;
        public string[] acceptWord;
        public int frontquest;
        /// <summary>
        /// FinishQuest appends these ids to CanAcceptQuestList, skipping ids already listed. When
        /// the array is empty, FinishQuest also shows ThanksPanel.
        /// </summary>
        public int[] nextquest;
        /// <summary>
        /// Together with appearNeed, this gates QuestMgr.AddQuest through canAccept, which lists
        /// the meaning of each value.
        /// </summary>
        public int appearType;
        public int appearNeed;
        public int type;
        /// <summary>
        /// Types 1 and 8 need the report's param to equal this value or be 0. Every other type
        /// needs param to be at least this value. For example, condition 3 accepts param 5 for a
        /// type 2 quest but not for a type 1 quest.
        /// </summary>
        public int condition;
        /// <summary>
        /// Copied into QuestData.needNum when the quest is created. Status becomes Achieve once the
        /// counter reaches it, so 0 completes on the first Check that passes the fish, status and
        /// difficulty filters.
        /// </summary>
        public int needNum;
        public string[] waitWord;
        public string[] finishWord;
        public string[] itemAward;
        /// <summary>
        /// CheckAcceptNpc and GetQuestTempByNpcId compare this with an NPC id, searching the quests
        /// the player can accept.
        /// </summary>
        public int acceptNPC;
        public int acceptPort;
        /// <summary>
        /// CheckFinishiNpc uses this with status Achieve, and CheckWaitNpc uses it with status
        /// Doing, to tell which NPC the active quest points to.
        /// </summary>
        public int finishNPC;
        public int finishPort;
        public string missionsDesc;
        public string targetDesc;

        /// <summary>
        /// Any value other than 1 makes Check ignore reports whose level is below 2.
        /// QuestMgr.CheckQuest passes level 0 by default.
        /// </summary>
        public int difficulty;//任务难度
        /// <summary>
        /// 0 lets Check accept any fish id. Any other value counts only reports carrying exactly
        /// this fish id.
        /// </summary>
        public int fish;
    }

    public class SeanTemp : ConfigBaseTemp   // 海域配置表
    {
        public string name;
        public int seaBuff;    //海域buff对应的表里id  0表示没有  1七大罪
        public int[] specialEvent;
        public string seaPic;
        public int music;
        public int[] bigFish;
        public int[] hideFish;
        public int[] smallFish;
        public int weatherID;
        public int[] position;
        public int[] positionMath;
        public int bpm;
    }

    public class SettingTemp : ConfigBaseTemp
    {
        public string name;
        public string icon;
        public int func;
    }

    /// <summary>
    /// 动态解锁的船只或船长，动态解锁的武器，配有动态解锁说明
    /// </summary>
    public class ShipTemp : ConfigBaseTemp
    {
        public string name;
        public string desc;
        public string icon;
        public string model;

        public int speed;
        public int health;
        public int load;

        public int attackFishing;
        public int attackShipping;
        public int attackStun;

        public int skillID;
        public int levelupID;

        public int money;// 解锁后需要花费的金钱
    }

    /// <summary>
    /// Adds no fields, so a row of this table holds only the inherited id.
    /// </summary>
    public class ShipYardTemp : ConfigBaseTemp
    {
    }

    public class SpecialItemTemp : ConfigBaseTemp
    {
        public string name;
        public string desc;
        public int sizeType;
        public string icon;

        public int getPort;
        public int getNPC;
    }

    public class TalkTemp : ConfigBaseTemp
    {
        public string word;
    }

    public class yunyuElementTemp : ConfigBaseTemp
    {
        public string animation;
        public int soundID;
    }

}

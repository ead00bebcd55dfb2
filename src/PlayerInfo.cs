/*
 * Serializable player save data covering ships, money, quest progress, collected fish and unlock
 * lists. The Money and ShipId setters broadcast update events through GEventCenter. AddShip also
 * runs quest and achievement checks for a newly owned ship. CreateNewPlayer builds a starting
 * player from game config entry 1, and the object is persisted either as JSON under a string key
 * or as bytes.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    [Serializable]
    public class PlayerInfo
    {

        private string playerName;

        private int shipId;

        public List<int> Ships;

        private int money;

        private QuestData curQuest;

        private List<int> canAcceptQuestList;

        private List<int> fishList;


        private PlayerStatus playerStatus;

        public HomeMgr HomeData;

        public List<int> GuideList;

        public List<int> UnLockMusicList;

        public PlayerInfo()
        {
            init();
        }

        private void init()
        {
            Ships = new List<int>();
            fishList = new List<int>();
            canAcceptQuestList = new List<int>();
            GuideList = new List<int>();
            UnLockMusicList = new List<int>();
            HomeData = new HomeMgr();
        }

        public PlayerStatus PStatus
        {
            get { return playerStatus; }
            set { playerStatus = value; }
        }

        public int ShipId
        {
            get { return shipId; }
            set
            {
                // Ids not in Ships are ignored silently, with no event: with Ships {3}, setting 5
                // leaves ShipId unchanged.
                if (HasShip(value))
                {
                    shipId = value;
                    GEventCenter<string>.Inst.DispatchEvent(EventNames.UpdateShip);
                }
            }
        }

        public bool HasShip(int id)
        {
            foreach (int sid in Ships)
            {
                if (sid == id)
                {
                    return true;
                }
            }
            return false;
        }

        public void AddMoney(int num)
        {
            // Goes through the Money setter so UpdateMoney fires; the sum is not clamped, so a
            // negative num can take money below zero.
            Money += num;
        }

        public int Money
        {
            get { return money; }
            set
            {
                money = value;
                // Fires on every assignment, even when the value is unchanged.
                GEventCenter<string>.Inst.DispatchEvent(EventNames.UpdateMoney);
            }
        }

        public string PlayerName
        {
            get { return playerName; }
            set { playerName = value; }
        }

        public void AddShip(int id)
        {
            // Duplicates return before the quest and achievement checks, so those checks run once
            // per new ship.
            if (HasShip(id)) return;
            Ships.Add(id);
            //更新任务-获得新船
            QuestMgr.CheckQuest(QuestMgr.QuestType_Ship, id, 0);
            //成就-获得新船&获得新船总数
            AchieveMgr.Inst.achieveSave.Check(AchieveConditionType.GetNewShip, id);
            AchieveMgr.Inst.achieveSave.Check(AchieveConditionType.GetNewShip, 0);
        }

        public QuestData CurQuest
        {
            get { return curQuest; }
            set { curQuest = value; }
        }

        public List<int> CanAcceptQuestList
        {
            get
            {
                // Recreated if null, so callers always get a list.
                if (null == canAcceptQuestList)
                {
                    canAcceptQuestList = new List<int>();
                }
                return canAcceptQuestList;
            }
        }

        public List<int> FishList
        {
            get { return fishList; }
        }

        public void AddFish(int id)
        {
            // Keeps ids unique, in order of first collection.
            if (!fishList.Contains(id))
            {
                fishList.Add(id);
            }
        }

        public PlayerInfo CreateNewPlayer()
        {
            // Builds and returns a new object; the instance it is called on is not changed.
            PlayerInfo player = new PlayerInfo();
            player.playerName = "测试名称";
            GameConfigTemp temp = AppMain.Inst.ConfigMgr.GameConfig.Get(1);
            player.Money = temp.initMoney;
            // The free ship must be in Ships before ShipId is set, or the setter's HasShip check
            // rejects it and the selected ship stays 0.
            player.Ships.Add(temp.freeShip);
            player.ShipId = temp.freeShip;
            player.canAcceptQuestList.Add(temp.initialQuest);

            return player;
        }

        public void SaveJson()
        {
            string json = JsonUtils.Encode(this);
            AppMain.Inst.SaveMgr.SetString("save", json);
        }

        public byte[] SaveByte()
        {
            return Util.ObjectToBytes(this);
        }
    }
}

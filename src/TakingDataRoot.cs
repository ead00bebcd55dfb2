/*
 * Holds one shared instance, created on first access, that starts TalkingData analytics and
 * reports fishing-level progress and purchases. Init must run before Account is set. The begin,
 * complete and fail reports build the same mission name, so events for one level line up.
 */
using UnityEngine;

namespace Game
{
    public class TakingDataRoot
    {
        private const string Appid = "YOUR_TALKINGDATA_APP_ID";
        public TDGAAccount Account;
        private static TakingDataRoot _inst;
        public TakingDataRoot()
        {
        }
        public static TakingDataRoot Inst
        {
            get
            {
                // The instance is created on first read of Inst, not when the class loads.
                if (_inst == null)
                {
                    _inst = new TakingDataRoot();
                }
                return _inst;
            }
        }

        public void Init()
        {
            TalkingDataGA.OnStart(Appid, "TalkingData");
            initAccount();
        }
        void initAccount()
        {
            // The device id serves as both the account id and the account name.
            Account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            Account.SetAccountName(TalkingDataGA.GetDeviceId());
        }
        /// <summary>
        /// 开始关卡
        /// </summary>
        public void StartBuyu(int fishid, int hard)
        {
            // For example, fishid 3 and hard 2 give the mission name "捕鱼_id:3 _level:2".
            TDGAMission.OnBegin("捕鱼_id:" + fishid + " _level:" + hard);
        }
        /// <summary>
        /// 完成关卡
        /// </summary>
        public void CompleteBuyu(int fishid,int hard)
        {
            TDGAMission.OnCompleted("捕鱼_id:" + fishid + " _level:" + hard);
        }
        /// <summary>
        /// 失败关卡
        /// </summary>
        public void FaileBuyu(int fishid,int hard,int type)
        {
            // The failure type is sent as the cause text, for example 1 becomes "1".
            TDGAMission.OnFailed("捕鱼_id:" + fishid + " _level:" + hard,type.ToString());
        }

        //购买皮肤
        public void BuyShipSkin(int skinId,int price)
        {
            // Each purchase is logged with a quantity of 1 and the given price, keyed by the skin
            // id.
            TDGAItem.OnPurchase( " 皮肤id:"+skinId, 1,price);
        }

        //购买鱼的
        public void BuyFish(int fishId, int price)
        {
            TDGAItem.OnPurchase(" 解锁关卡Fishid:" + fishId, 1, price);
        }
    }
}

/*
 * Holds one fish's state as a serializable record. CreateByTemp resets it from a FishTemp: it sets
 * the id, model, attack and name, picks a random scaleZoom from the template's scale pair, and
 * gives the fish a new unique id. Other fields, such as money and freshness, keep their values.
 * The template itself is loaded lazily by id through Temp and cached, but not serialized.
 */
using System;

namespace Game
{
/// <summary>
/// 正常鱼信息
/// </summary>
[System.Serializable]
    public class FishData
    {
        public string name;
        public int id;
        public int baitFishID;
        public int fishType; //0.小鱼 1.贝壳 2.炸弹
        public int scaleZoom;
        public int wave;
        public int maxWave;
        public string uuid;
        public string model;

        public int money;

        public int fishingGold;

        public int maxFreshness;

        public int freshness;

        /// <summary>
        /// New fish start alive; FishBuyuModel returns the fish to its idle clip only while this is
        /// true.
        /// </summary>
        public bool isLife = true;

        public bool isFreshNess = true;

        public int attack;

        public int sellMoney;
        /// <summary>
        /// 模版
        /// </summary>
        [NonSerialized]
        private FishTemp temp;

        public void CreateByTemp(FishTemp temp)
        {
            this.isLife = true;
            this.id = temp.id;
            // scale[0] and scale[1] bound the random per-mille zoom that
            // FishBuyuModel.SetModelScale later divides by 1000.
            this.scaleZoom = RandomUtil.Random(temp.scale[0],temp.scale[1]);
            this.uuid = Util.GetUniqueId();
            this.model = temp.model;
            this.attack = temp.attack;
            this.name = temp.name;
        }


        public FishTemp Temp
        {
            get {
                // The first read loads the template for the current id and caches it. Changing id
                // afterwards does not refresh the cache.
                if(this.temp == null)
                {
                    this.temp = AppMain.Inst.ConfigMgr.FishConfig.Get(this.id);
                }
                 return this.temp;
                }
        }

    }
}

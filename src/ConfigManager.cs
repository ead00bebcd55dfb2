/*
 * Sets up the game's configuration tables when the component wakes. Awake calls Init, which calls
 * InitConfigs, and that creates one ConfigMap per table from a table name and a flag. Other code
 * reads the tables through the public fields, for example AppMain.Inst.ConfigMgr.DayNightConfig,
 * so these fields stay null until Awake has run.
 */
using UnityEngine;

namespace Game
{
    public class ConfigManager : MonoBehaviour
    {

        /// <summary>
        /// Each field holds one table that callers query with Get(id), as WeatherMgr does with
        /// DayNightConfig; all of them are assigned together in InitConfigs.
        /// </summary>
        public ConfigMap<FishTemp> FishConfig;
        public ConfigMap<ShipTemp> ShipConfig;
        public ConfigMap<GameConfigTemp> GameConfig;
        public ConfigMap<DayNightTemp> DayNightConfig;
        public ConfigMap<CNTemp> CNConfig;
        public ConfigMap<FishGearTemp> FishGearConfig;
        public ConfigMap<MusicTemp> MusicConfig;
        public ConfigMap<SeanTemp> SeanConfig;
        public ConfigMap<PortTemp> PortConfig;
        public ConfigMap<PortNPCTemp> PortNpcConfig;
        public ConfigMap<TalkTemp> TalkConfig;
        public ConfigMap<QuestTemp> QuestConfig;
        public ConfigMap<BuyuElementTemp> BuyuElementConfig;
        public ConfigMap<CatSoundTemp> CatSoundConfig;
        public ConfigMap<SpecialItemTemp> SpecialItemConfig;
        public ConfigMap<DropTemp> DropConfig;
        public ConfigMap<AchieveTemp> AchieveConfig;
        public ConfigMap<FishingBgmTemp> FishingBgmConfig;
        public ConfigMap<ElementTrackTemp> ElementTrackConfig;
        public ConfigMap<SettingTemp> SettingConfig;
        public ConfigMap<GuideTemp> GuideConfig;

        // Use this for initialization
        void Awake()
        {
            Init();
        }


        private void Init()
        {

            InitConfigs();
        }

        /// <summary>
        /// Public, so it can be called again; a second call replaces every map with a newly
        /// constructed one, while references to the old maps held elsewhere still point at the old
        /// maps.
        /// </summary>
        public void InitConfigs()
        {
            FishConfig = new ConfigMap<FishTemp>("fish",false);
            ShipConfig = new ConfigMap<ShipTemp>("ship", false);
            GameConfig = new ConfigMap<GameConfigTemp>("gameconfig", false);
            DayNightConfig = new ConfigMap<DayNightTemp>("dayNight", false);
            CNConfig = new ConfigMap<CNTemp>("CN", false);
            FishGearConfig = new ConfigMap<FishGearTemp>("fishGear", false);
            MusicConfig = new ConfigMap<MusicTemp>("music", false);
            // The field is named SeanConfig but its table name is "sea".
            SeanConfig = new ConfigMap<SeanTemp>("sea", false);
            PortConfig = new ConfigMap<PortTemp>("port", false);
            PortNpcConfig = new ConfigMap<PortNPCTemp>("portNPC", false);
            TalkConfig = new ConfigMap<TalkTemp>("talk", false);
            QuestConfig = new ConfigMap<QuestTemp>("quest", false);
            BuyuElementConfig = new ConfigMap<BuyuElementTemp>("buyuElement", false);
            CatSoundConfig = new ConfigMap<CatSoundTemp>("catSound", false);
            SpecialItemConfig = new ConfigMap<SpecialItemTemp>("specialItem", false);
            DropConfig = new ConfigMap<DropTemp>("drop", false);
            AchieveConfig = new ConfigMap<AchieveTemp>("achievement", false);
            FishingBgmConfig = new ConfigMap<FishingBgmTemp>("fishingBGM", false);
            // This is the only table created with the flag set to true; every other map passes
            // false.
            ElementTrackConfig = new ConfigMap<ElementTrackTemp>("elementTrack", true);
            SettingConfig = new ConfigMap<SettingTemp>("setting", false);
            GuideConfig = new ConfigMap<GuideTemp>("guide", false);
        }



    }
}

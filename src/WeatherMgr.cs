/*
 * Lazily created singleton holding the previous, current and next day/night entries, plus the live
 * WeatherCom and rain effect. Enter loads the entry named by the current big fish's dayTimeId.
 * ChangeToNextWeather follows nextID and makes WeatherCom restart its timer.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 天气管理
    /// </summary>
    public class WeatherMgr
    {

        public DayNightTemp preData;
        public DayNightTemp curData;
        public DayNightTemp nextData;
        public WeatherCom weatherCom;
        private RainEffect rainEffect;

        private static WeatherMgr _inst;


        public WeatherMgr()
        {
        }

        public static WeatherMgr Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new WeatherMgr();
                }
                return _inst;
            }
        }


        /// <summary>
        /// 进入布鱼玩法 
        /// </summary>
        public void Enter()
        {
            Debug.Log("enter weather");
            createData(BuyuManager.Inst.BigFishData.Temp.dayTimeId);
        }

		private void createData(int curid)
        {

			// The static instance persists, so on a later Enter the last current entry becomes
			// preData and the images cross-fade instead of showing at once.
			if (curData != null) 
            {
				preData = curData;
			}
			curData = AppMain.Inst.ConfigMgr.DayNightConfig.Get (curid);
			// nextData is looked up straight away, and ChangeToNextWeather reads nextData.id, so
			// every entry's nextID must resolve to an existing entry.
			nextData = AppMain.Inst.ConfigMgr.DayNightConfig.Get (curData.nextID);

        }


        public void ChangeToNextWeather()
        {
            Debug.Log("mgr ChangeToNextWeather");
            createData(nextData.id);
			// weatherCom must already be set; WeatherCom.Start sets it right after calling Enter.
			weatherCom.ChangeTime();

        }


       public void CreateThunder()
        {
            AppMain.Inst.ModelMgr.CreateFlashEffect();
			AppMain.Inst.SoundMgr.PlayEffectById(16);
        }

		public void CreateRain()
		{
            rainEffect = AppMain.Inst.ModelMgr.CreateRainEffect().GetComponent<RainEffect>();
            rainEffect.transform.position = new Vector3(0,600,-55);
            // The rainOver callback clears rainEffect if it is still this rain, so ChangeWind
            // does nothing once the rain has ended.
            RainEffect rain = rainEffect;
            rainEffect.SetData(() => rainOver(rain));
           

		}

        void rainOver(RainEffect rain)
        {
            if (rainEffect == rain)
            {
                rainEffect = null;
            }
        }

        public void ChangeWind()
        {
            if (rainEffect != null)
            {
                rainEffect.ChangeWind();
            }
        }


		public void ChangeWaveSpeed(bool up)
		{
			weatherCom.ChangeWaveSpeed (up);
		}

		public void Dispose()
		{
			// Destroys the whole weather object, not just the component; the stored entries stay
			// as they are, which is why a later Enter cross-fades from them.
			if (weatherCom != null) 
			{
				Object.Destroy (weatherCom.gameObject);
			}
		}
    }
}

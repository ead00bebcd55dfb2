/*
 * Drives the timed day/night cycle of the fishing scene. Start looks up the sky, sea, wave and
 * sky-animation objects by name, calls WeatherMgr.Inst.Enter to load the first entry, registers
 * itself as WeatherMgr.Inst.weatherCom and applies that entry through ChangeTime. Each fixed step
 * advances a timer, and the sky end animation plays near the end. When the entry's duration runs
 * out, WeatherMgr advances its data and calls ChangeTime back, which resets the timer, swaps the
 * images and tints the sea.
 */
using UnityEngine;
using DG.Tweening;



namespace Game
{
    public class WeatherCom : MonoBehaviour
    {

        private WeatherImageCom skyImageCom;
        private WeatherImageCom seaImageCom;
        private WeatherAnim skyAnim;
        private Material seanMat;
        private Material haimaskMat;
        private HaiWaveCom haiwaveCom;

        private int curTimeId = -1;
        private float allTime;
        private float time;
        private float changeTime;
        public float maxAlpha = 0.4f;
        private Color col = new Color(1, 1, 1, 1);

        public Color dayColor = new Color(1, 1, 1);
        public Color nightColor = new Color(0.3f, 0.6f, 0.9f);
        public Color eveningColor = new Color(0, 0.8f, 1);
        public Color maskDayColor = new Color(1, 1, 1);
        public Color maskNightColor = new Color(0.3f, 0.6f, 0.9f);
        public Color maskEveningColor = new Color(0, 0.8f, 1);
        public WeatherMove MoveCom;

        public float colA = 0.5f;
        // Use this for initialization
        void Start()
        {
            // GameObject.Find only returns active objects, so Sky, Sea, Hai, haiMask and SkyAnim
            // must be present and active when Start runs, or the GetComponent calls throw.
            var skyobj = GameObject.Find("Sky");
            var seaObj = GameObject.Find("Sea");
            MoveCom = this.gameObject.GetComponent<WeatherMove>();

            skyImageCom = skyobj.GetComponent<WeatherImageCom>();
            seaImageCom = seaObj.GetComponent<WeatherImageCom>();



            seanMat = GameObject.Find("Hai").GetComponent<MeshRenderer>().material;
            haimaskMat = GameObject.Find("haiMask").GetComponent<SpriteRenderer>().material;
            haiwaveCom = GameObject.Find("Hai").GetComponent<HaiWaveCom>();
            skyAnim = GameObject.Find("SkyAnim").GetComponent<WeatherAnim>();
            // Enter must come before ChangeTime, which reads WeatherMgr.Inst.curData.
            WeatherMgr.Inst.Enter();
            WeatherMgr.Inst.weatherCom = this.gameObject.GetComponent<WeatherCom>();
            ChangeTime();
        }

        void FixedUpdate()
        {
            timeUpdate();

        }

        /// <summary>
        /// 时间过程
        /// </summary>
        bool timeUpdate()
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so time counts
            // seconds one physics step at a time.
            time += Time.deltaTime;
            if (timeOver())
            {
                Debug.Log("时间到了,切换天气,当前天气 " + curTimeId);
                WeatherMgr.Inst.ChangeToNextWeather();
                return true;
            }
            else
            {
                // This is true on every step of the final two seconds, so PlayEnd is called
                // repeatedly during that window; with allTime 30 it runs from time 28 until the
                // switch.
                if (animTimeEnter())
                {
                    skyAnim.PlayEnd();
                }
            }
            return false;
        }

        public void ChangeTime()
        {
            Debug.Log("weather changetime");
            curTimeId = WeatherMgr.Inst.curData.id;
            time = 0;
            allTime = WeatherMgr.Inst.curData.time;
            ChangeImgs();
            skyAnim.ChangeWeather(WeatherMgr.Inst.curData);
            // Ids 1, 2 and 3 tint the sea and the mask; any other id leaves the current tint in
            // place.
            switch (curTimeId)
            {
                case 1:
                    changeMatColor(dayColor, maskDayColor);
                    break;
                case 2:
                    changeMatColor(eveningColor, maskEveningColor);
                    changeTime = WeatherMgr.Inst.curData.time - GameConst.EveningChangeTime;
                    break;
                case 3:
                    changeMatColor(nightColor, maskNightColor);
                    changeTime = WeatherMgr.Inst.curData.time - GameConst.NightChangeTime;
                    break;
            }


        }

        void timeChanging()
        {
        }

        void OnThunder()
        {

        }

        /// <summary>
        /// 是否进入动画时间
        /// </summary>
        /// <returns></returns>
        bool animTimeEnter()
        {
            if (allTime - time <= 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断时间超过
        /// </summary>
        /// <returns></returns>
        bool timeOver()
        {
            if (time >= allTime)
            {
                return true;
            }
            return false;
        }

        public void ChangeImgs()
        {
            skyImageCom.SetImage();
            seaImageCom.SetImage();
        }

        private void changeMatColor(Color col, Color maskCol)
        {
            // The sea colour always gets alpha 0.5 whatever colour is passed, while the mask keeps
            // the alpha of maskCol; both tween over 2 seconds.
            col.a = 0.5f;
            seanMat.DOColor(col, 2);
            haimaskMat.DOColor(maskCol, 2);
        }

        public void ChangeWaveSpeed(bool up)
        {
            haiwaveCom.SpeedUp = up;
        }

        public WeatherAnim SkyAnim
        {
            get
            {
                return skyAnim;
            }
        }
    }
}

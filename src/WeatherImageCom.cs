/*
 * Cross-fades between two sprite renderers for either the sky (type 0) or the sea (any other
 * type). Awake binds the renderer pair by scene name and positions them. SetImage, called from
 * WeatherCom.ChangeImgs, loads sprites for WeatherMgr's previous and current entries. Update then
 * raises the current renderer's alpha until the new image is fully shown.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game
{
    public class WeatherImageCom : MonoBehaviour
    {

        private SpriteRenderer preRender;
        private SpriteRenderer curRender;

        //变化标记
        private bool changeFlag;

        //渐变速度
        public Color alphaChangeNum = new Color(0, 0, 0, 0.02f);
        private Color alphaColor = new Color(1, 1, 1, 0);
        private Color showColor = new Color(1, 1, 1, 1);

        //图片偏移
        public Vector3 qianVec = new Vector3(0, 0, -30);
        public Vector3 houVec = new Vector3(0, 0, -28);

        //图片长宽
        public float imageWidth = 1250;
        public float imageHeight = 500;
        public int type;

        /// <summary>
        /// Sprites are cached by full resource path, so each image is created only once per
        /// component.
        /// </summary>
        private Dictionary<string, Sprite> spriteDic;

        // Update is called once per frame
        void Update()
        {
            changing();

        }

        private void Awake()
        {

            // type is read here, so it must be set on the prefab or in the inspector before Awake,
            // not assigned from code after creation.
            if (type == 0)
            {
                preRender = GameObject.Find("sky0").GetComponent<SpriteRenderer>();
                curRender = GameObject.Find("sky1").GetComponent<SpriteRenderer>();
            }
            else
            {
                preRender = GameObject.Find("sea0").GetComponent<SpriteRenderer>();
                curRender = GameObject.Find("sea1").GetComponent<SpriteRenderer>();
            }
            setPos();
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        public void SetImage()
        {
            setImages();
        }

        /// <summary>
        /// 设置图片数据
        /// </summary>
        private void setImages()
        {
            // A missing previous entry means this is the first weather of the session, so the
            // current image shows at once with no fade.
            if (WeatherMgr.Inst.preData == null)
            {
                curRender.sprite = getSpriteByData(WeatherMgr.Inst.curData);
                preRender.color = alphaColor;
                curRender.color = showColor;
            }
            else
            {
                preRender.sprite = getSpriteByData(WeatherMgr.Inst.preData);
                curRender.sprite = getSpriteByData(WeatherMgr.Inst.curData);
                // Otherwise the old image stays fully visible while the new one starts transparent
                // and fades in through changing.
                curRender.color = alphaColor;
                preRender.color = showColor;
                ChangeImage();
            }

        }



        private Sprite getSprite(string path, float w, float h)
        {
            if (spriteDic == null)
            {
                spriteDic = new Dictionary<string, Sprite>();
            }
            if (spriteDic.ContainsKey(path))
            {
                return spriteDic[path];
            }
            Sprite sp = ResUtil.CreateSprite(path, w, h);
            spriteDic.Add(path, sp);
            return sp;
        }

        private Sprite getSpriteByData(DayNightTemp data)
        {
            string path;
            if (type == 0)
            {
                path = "Image/Weather/" + data.skyImage;
            }
            else
            {
                path = "Image/Weather/" + data.seaImage;
            }
            return getSprite(path, imageWidth, imageHeight);
        }

        /// <summary>
        /// 图片切换
        /// </summary>
        public void ChangeImage()
        {
            changeFlag = true;
        }


        /// <summary>
        /// 切换过程
        /// </summary>
        private void changing()
        {
            if (changeFlag == true)
            {
                if (curRender.color.a < 1)
                {
                    // Adds 0.02 alpha per frame, so a fade from 0 takes about 50 frames; the speed
                    // depends on frame rate, not on elapsed time.
                    curRender.color += alphaChangeNum;
                }
                else
                {
                    changeFlag = false;
                    // Once the new image is opaque, the old one is made transparent until the next
                    // change loads it again.
                    preRender.color = alphaColor;
                }
            }


        }


        /// <summary>
        /// 设置位置
        /// </summary>
        private void setPos()
        {
            preRender.transform.localPosition = houVec;
            curRender.transform.localPosition = qianVec;
        }

    }
}

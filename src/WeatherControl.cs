/*
 * Weather visuals. HaiWaveCom slides a mesh and switches a shader wave vector. RainEffect fades a
 * mask as the rain particle system progresses. WeatherAnim plays and swaps a Spine sky animation.
 * The three components share no state, and each caches its own objects in Awake or Start.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace Game
{
    public class HaiWaveCom : MonoBehaviour
    {
        Tweener tw;
        Vector3 vec = Vector3.zero;

        Material haiMat;

        void Awake()
        {
            // This saved position is where each slide cycle snaps back to in moveOver.
            vec = transform.position;
            haiMat = this.gameObject.GetComponent<MeshRenderer>().material;
        }

        private bool speedUp = false;

        public bool SpeedUp
        {
            get
            {
                return speedUp;
            }
            set
            {
                if (speedUp != value)
                {
                    speedUp = value;
                    checkSpeed();
                }
            }
        }

        void checkSpeed()
        {
            if (speedUp)
            {
                changeMoveSpeed(true);
                // A cycle still running keeps going; a second one would fight it.
                if (tw == null || !tw.IsPlaying())
                {
                    StartMove();
                }
            }
            else
            {
                changeMoveSpeed(false);
                // Kill does not fire OnComplete, so moveOver is called by hand. It snaps back and
                // starts a new cycle, so the slide goes on at the slower wave setting.
                if (tw.IsPlaying())
                {
                    tw.Kill();
                    moveOver();
                }
            }
        }

        void StartMove()
        {
            // Slides local x to -400 over 3 seconds at constant speed. OnComplete chains moveOver,
            // so each finished slide starts another.
            tw = transform.DOLocalMoveX(-400, 3).SetEase(Ease.Linear);
            tw.OnComplete(moveOver);
        }

        void moveOver()
        {
            this.transform.localPosition = vec;
            StartMove();
        }

        //改变移动速度参数
        void changeMoveSpeed(bool up)
        {
            if (up)
            {
                // Only the third component differs between the two states: 2 when sped up and 0.3
                // otherwise.
                haiMat.SetVector("_Wave", new UnityEngine.Vector4(3.63f, 0.3f, 2, 1));
            }
            else
            {
                haiMat.SetVector("_Wave", new UnityEngine.Vector4(3.63f, 0.3f, 0.3f, 1));
            }

        }
    }

    public class RainEffect : MonoBehaviour
    {
        Transform rainTrans;
        ParticleSystem rainEffect;
        SpriteRenderer maskRender;
        public AnimationCurve anim;

        float rotTime = 3f;
        float targetRot;
        float curRot;
        float rotDiff;

        Action overCallback;

        void Start()
        {
            // Both objects are looked up by name in the loaded scene, so they must exist before
            // this Start runs.
            rainTrans = GameObject.Find("Particle_rain").transform;
            rainEffect = rainTrans.GetComponent<ParticleSystem>();
            maskRender = GameObject.Find("weatherMask").GetComponent<SpriteRenderer>();
        }

        public void SetData(Action cb)
        {
            // A null callback leaves any earlier callback in place.
            if (cb != null)
            {
                overCallback = cb;
            }
        }

        void Update()
        {
            UpdateMaskAlpha();
        }


        void Over()
        {
            if (rainEffect.isStopped == true)
            {
                if (overCallback != null)
                {
                    overCallback();
                }
                GameObject.Destroy(this.gameObject);
            }
        }

        void UpdateMaskAlpha()
        {
            // Alpha is the fraction of the particle duration that has elapsed. For example, 1.5 s
            // into a 3 s system gives a red mask at alpha 0.5.
            float t = rainEffect.time / rainEffect.duration;
            maskRender.color = new Color(1, 0, 0, t);
        }

        public void ChangeWind()
        {
            rainTrans.DOLocalRotate(new Vector3(-115, 90, -90), 5, RotateMode.Fast);
        }

        void UpdateRot()
        {
            curRot = rotDiff * 3 / Time.time;
        }
    }

    public class WeatherAnim : MonoBehaviour
    {
        Spine.Unity.SkeletonAnimation anim;
        bool playEnding = false;

        void Awake()
        {
            anim = this.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        }

        // Use this for initialization
        void Start()
        {
        }

        public void PlayStart()
        {
            playEnding = false;
            SpineUtil.PlayAction(anim, "start", false);
            SpineUtil.AddAction(anim, "hold", true);
        }

        public void PlayEnd()
        {
            // Every call after the first returns at once until PlayStart clears the flag.
            if (playEnding)
            {
                return;
            }

            playEnding = true;
        }

        public void ChangeWeather(DayNightTemp nextTemp)
        {
            SpineUtil.ChangeDataAsset(anim, "Model/Sky/" + nextTemp.path);
            // Initializing with overwrite rebuilds the skeleton from the new data asset.
            anim.Initialize(true);
        }
    }
}

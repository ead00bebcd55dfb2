using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Background music and sound effects by MusicConfig id. A track's volume is the player's
    /// volume scaled by its volumePower percentage, as AndroidSoundMgr does for the qte sounds.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private const string SoundPath = "Sounds/";
        private const float FadeTime = 1f;

        public AudioSource BGAudio;

        /// <summary>
        /// The volume the background track is held at before volumePower; FadeToMute lowers it to
        /// zero and the next PlayBackGroundById sets it back to BgVol.
        /// </summary>
        public float cacheBgVol = 1f;

        private float bgVol = 1f;
        private float effectVol = 1f;
        private int curBgId;
        private bool fading;
        private List<AudioSource> effectAudios = new List<AudioSource>();

        void Awake()
        {
            BGAudio = gameObject.AddComponent<AudioSource>();
        }

        void Update()
        {
            if (!fading)
            {
                return;
            }
            cacheBgVol -= bgVol * Time.deltaTime / FadeTime;
            if (cacheBgVol <= 0)
            {
                cacheBgVol = 0;
                fading = false;
            }
            applyBgVolume();
        }

        public float BgVol
        {
            get { return bgVol; }
            set
            {
                bgVol = value;
                cacheBgVol = value;
                fading = false;
                applyBgVolume();
            }
        }

        public float EffectVol
        {
            get { return effectVol; }
            set { effectVol = value; }
        }

        /// <summary>
        /// A track already playing goes on unless restart is set, which plays it again from the
        /// start.
        /// </summary>
        public void PlayBackGroundById(int id, bool loop = true, bool restart = false)
        {
            if (id == curBgId && BGAudio.isPlaying && !restart)
            {
                return;
            }
            curBgId = id;
            fading = false;
            cacheBgVol = bgVol;
            BGAudio.Stop();
            BGAudio.clip = GetClipById(id);
            BGAudio.loop = loop;
            applyBgVolume();
            BGAudio.Play();
        }

        public void StopBackGround()
        {
            fading = false;
            BGAudio.Stop();
        }

        public void PauseBackGroud()
        {
            BGAudio.Pause();
        }

        public void ResumeBackGroud()
        {
            BGAudio.UnPause();
        }

        public void FadeToMute()
        {
            fading = true;
        }

        public float GetBGPlayTime()
        {
            return BGAudio.time;
        }

        public void SetBgPlayTime(float time)
        {
            BGAudio.time = time;
        }

        /// <summary>
        /// Plays on a free effect source, adding one when all are busy.
        /// </summary>
        public void PlayEffectById(int id)
        {
            AudioSource aud = effectAudios.Find(a => !a.isPlaying);
            if (aud == null)
            {
                aud = gameObject.AddComponent<AudioSource>();
                effectAudios.Add(aud);
            }
            aud.clip = GetClipById(id);
            aud.loop = false;
            aud.volume = effectVol * volumePower(id);
            aud.Play();
        }

        public void PlayQteSound(int id)
        {
            AndroidSoundMgr.PlaySound(id);
        }

        public void LoadQteSound(int id)
        {
            AndroidSoundMgr.LoadSound(id);
        }

        public AudioClip GetClipById(int id)
        {
            MusicTemp temp = AppMain.Inst.ConfigMgr.MusicConfig.Get(id);
            return AppMain.Inst.ResMgr.Load(SoundPath + temp.name) as AudioClip;
        }

        private float volumePower(int id)
        {
            return AppMain.Inst.ConfigMgr.MusicConfig.Get(id).volumePower / 100f;
        }

        private void applyBgVolume()
        {
            if (curBgId != 0)
            {
                BGAudio.volume = cacheBgVol * volumePower(curBgId);
            }
        }
    }
}

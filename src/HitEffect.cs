/*
 * A pooled particle effect: Play marks it in use and starts every child particle system. Update
 * then polls them until all have stopped, and playOver parks it at a fixed far position and frees
 * it for reuse.
 */
using UnityEngine;

namespace Game
{
    public class HitEffect : MonoBehaviour
    {
        private ParticleSystem[] effect;
        private bool allStoped;
        public bool UseFlag;

        public int EffectType;

        private void Awake()
        {
            effect = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        public void Play()
        {
            UseFlag = true;
            allStoped = false;
            foreach (var e in effect)
            {
                e.Play();
            }
        }

        private void Update()
        {
            if (allStoped) return;

            // Assume done, then clear the flag if any child is still running; once set, polling
            // stops until the next Play.
            allStoped = true;

            foreach (var e in effect)
            {
                if (!e.isStopped)
                {
                    allStoped = false;
                }
            }
            if (allStoped)
            {
                playOver();
            }
        }

        private static Vector3 cacheVec = new Vector3(-10000, 0, 0);
        public void playOver()
        {
            transform.position = cacheVec;
            UseFlag = false;
        }
    }
}

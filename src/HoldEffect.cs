/*
 * A pooled looping particle effect: Play marks it in use and starts every child particle system,
 * and Stop halts them, parks it at a fixed far position and frees it for HitEffectMgr to hand out
 * again.
 */
using UnityEngine;

namespace Game
{
    public class HoldEffect : MonoBehaviour
    {
        private ParticleSystem[] effect;

        public bool UseFlag;

        public int EffectType;

        private void Awake()
        {
            effect = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        public void Play(float t = 3)
        {
            UseFlag = true;

            foreach (var e in effect)
            {
                e.Play();
            }
        }

        public void Stop()
        {
            foreach (var e in effect)
            {
                e.Stop();
            }
            
            transform.position = cacheVec;
            UseFlag = false;
        }

        private static Vector3 cacheVec = new Vector3(-10000, 0, 0);
    }
}

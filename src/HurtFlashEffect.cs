using UnityEngine;
using Spine.Unity;

namespace Game
{
    /// <summary>
    /// Sits on a part of the ship model: Flash blinks its skeleton for flashTime seconds when the
    /// ship is hit.
    /// </summary>
    public class HurtFlashEffect : MonoBehaviour
    {
        public float flashTime = 0.2f;
        public float flashAlpha = 0.5f;

        private SkeletonAnimation anim;
        private float endTime = -1;

        void Awake()
        {
            anim = GetComponent<SkeletonAnimation>();
        }

        public void Flash()
        {
            anim.skeleton.A = flashAlpha;
            endTime = Time.time + flashTime;
        }

        void Update()
        {
            if (endTime >= 0 && Time.time >= endTime)
            {
                anim.skeleton.A = 1;
                endTime = -1;
            }
        }
    }
}

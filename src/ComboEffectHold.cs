/*
 * Plays combo_levelup each time the object is enabled and deactivates the object when that clip
 * completes. init runs once, so the completion handler is added a single time although both
 * OnEnable and Start call it. On the first activation OnEnable runs before Start, so the clip is
 * started twice.
 */
using UnityEngine;

namespace Game
{
    public class ComboEffectHold : MonoBehaviour
    {
        private bool inited;
        private Spine.Unity.SkeletonAnimation Anim;
        public int holdTimes = 3;

        void Start()
        {
            init();
            SpineUtil.PlayAction(Anim, "combo_levelup", false);
        }

        void OnEnable()
        {
            init();
            SpineUtil.PlayAction(Anim, "combo_levelup", false);
        }

        private void onComplete(Spine.TrackEntry t)
        {
            if (t.animation.name == "combo_levelup")
            {
                this.gameObject.SetActive(false);
            }
        }

        private void init()
        {
            if (inited)
            {
                
                return;
            }
            Anim = this.GetComponent<Spine.Unity.SkeletonAnimation>();
            Anim.state.Complete += onComplete;
            inited = true;
        }
    }
}

/*
 * Spine target that starts the start animation looping and plays sound 2 in Start. OnHit switches
 * to touch without looping and plays sound 6, and when touch completes the object destroys itself.
 * OnHit relies on Start having cached anim.
 */
using UnityEngine;

namespace Game
{
    public class QteSmallModel : MonoBehaviour
    {
        private Spine.Unity.SkeletonAnimation anim;

        // Use this for initialization
        void Start()
        {
            anim = this.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
            anim.state.Complete += CompleteCallback;
            SpineUtil.PlayAction(anim, "start", true);
            AppMain.Inst.SoundMgr.PlayEffectById(2);

        }

        void CompleteCallback(Spine.TrackEntry track)
        {
            if (track.animation.name == "touch")
            {
                GameObject.Destroy(this.gameObject);
                return;
            }
        }

        public void OnHit()
        {
            Debug.Log("点击到了");
            SpineUtil.PlayAction(anim, "touch", false);
            AppMain.Inst.SoundMgr.PlayEffectById(6);

        }
    }

}

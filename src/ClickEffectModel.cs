/*
 * Plays a one-shot Spine effect and destroys its object when the clip completes. SetPos places it
 * at a fixed depth, while SetParam pins it to a bone of another skeleton through its BoneFollower.
 */
using UnityEngine;

namespace Game
{
    public class ClickEffectModel : MonoBehaviour
    {
        private Spine.Unity.SkeletonAnimation anim;

        void Start()
        {
            anim = this.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
            anim.state.Complete += onComplete;
            anim.state.SetAnimation(0, "effect", false);
        }

        public void SetPos(Vector3 vec)
        {
            this.transform.position = new Vector3(vec.x, vec.y, -58f);
        }
        public void SetParam(Spine.Unity.SkeletonAnimation targetAnim,string boneName)
        {
            Spine.Unity.BoneFollower follower = this.GetComponent<Spine.Unity.BoneFollower>();
            follower.skeletonRenderer = targetAnim;
            follower.boneName = boneName;
            // Z is not followed, so the object keeps the -58 depth set next, while x and y come
            // from the bone.
            follower.followZPosition = false;
            this.transform.position = new Vector3(0, 0, -58f);
        }

        void onComplete(Spine.TrackEntry trackEntry)
        {
            Destroy(this.gameObject);
        }
    }
}

/*
 * Spine marker that follows a named bone of a parent skeleton. SetData must run first: it caches
 * the components, subscribes the completion callback, attaches the follower and sets z to -68. It
 * then calls PlayAction with start and no loop, and AddAction with default looping. Delete plays
 * end, and the completion of end destroys the object.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 感光部分节点
    /// </summary>
    public class QteBodyBeatModel : MonoBehaviour
    {
        private Spine.Unity.SkeletonAnimation anim;
        public string BoneName;
        private int soundIndex;
        private float playTime = 2f;
        private float clickTimeDiff = 0.02f;
        private float minTime = 0.5f;
        private Spine.Unity.BoneFollower boneFollower;

        public void SetData(string boneName, int sIndex, Spine.Unity.SkeletonAnimation parent)
        {
            anim = this.GetComponent<Spine.Unity.SkeletonAnimation>();
            boneFollower = this.GetComponent<Spine.Unity.BoneFollower>();
            anim.state.Complete += CompleteCallback;
            soundIndex = sIndex;
            BoneName = boneName;
            boneFollower.SkeletonRenderer = parent;
            boneFollower.boneName = boneName;
            // Z-following is turned off so that the fixed z of -68 set on the next line stays
            // instead of being taken from the bone.
            boneFollower.followZPosition = false;
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -68f);
            SpineUtil.PlayAction(anim, "start", false);
            SpineUtil.AddAction(anim, "default", true, 0);
        }

        void CompleteCallback(Spine.TrackEntry track)
        {
            if (track.animation.name == "end")
            {
                GameObject.Destroy(this.gameObject);
            }
        }

        public void Delete()
        {
            SpineUtil.PlayAction(anim, "end", false);
        }
    }

}

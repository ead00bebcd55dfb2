// Stand-in for the Spine runtime's Unity components (namespace Spine.Unity): SkeletonAnimation, which
// advances its AnimationState each frame, SkeletonDataAsset (blank skeleton data) and BoneFollower.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Skeleton data loaded from a .asset file; its content is blank (Resources.Load sets its name).</summary>
    public class SkeletonDataAsset : UnityEngine.Object { }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        public AnimationState state;
        public Skeleton skeleton;
        public Skeleton Skeleton => skeleton;
        /// <summary>The name of the animation on track 0, or null.</summary>
        public string AnimationName => state?.GetCurrent(0)?.Animation.Name;

        void Awake() => Initialize(false);

        /// <summary>Builds the skeleton and a new AnimationState (handlers on the old state are dropped);
        /// without <paramref name="overwrite"/> an already built one is kept.</summary>
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new AnimationState();
            skeleton = new Skeleton();
        }

        public void ClearState()
        {
            state.ClearTracks();
            skeleton.SetToSetupPose();
        }

        void Update() => state.Update(Time.deltaTime * timeScale);
    }

    /// <summary>Holds the skeleton and bone it is told to follow (the stand-in does not move it).</summary>
    public class BoneFollower : MonoBehaviour
    {
        public SkeletonAnimation skeletonRenderer;
        public SkeletonAnimation SkeletonRenderer { get => skeletonRenderer; set => skeletonRenderer = value; }
        public string boneName;
        public bool followZPosition = true, followBoneRotation = true, followSkeletonFlip = true;

        public void SetBone(string name) => boneName = name;
    }
}

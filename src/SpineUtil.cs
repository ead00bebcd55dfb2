using UnityEngine;
using Spine;
using Spine.Unity;

namespace Game
{
    public class SpineUtil
    {
        /// <summary>
        /// Sets the animation on the track at once, played at speed.
        /// </summary>
        public static TrackEntry PlayAction(SkeletonAnimation anim, string name, bool loop = false, float speed = 1, int track = 0)
        {
            TrackEntry entry = anim.state.SetAnimation(track, name, loop);
            entry.TimeScale = speed;
            return entry;
        }

        /// <summary>
        /// Queues the animation on track 0 after the current one, delay seconds later.
        /// </summary>
        public static TrackEntry AddAction(SkeletonAnimation anim, string name, bool loop = false, float delay = 0, float speed = 1)
        {
            TrackEntry entry = anim.state.AddAnimation(0, name, loop, delay);
            entry.TimeScale = speed;
            return entry;
        }

        /// <summary>
        /// Plays the animation backwards from its end (speed is negative); AnimationTime counts
        /// down to 0.
        /// </summary>
        public static TrackEntry RevertPlayAction(SkeletonAnimation anim, string name, bool loop, float speed)
        {
            TrackEntry entry = PlayAction(anim, name, loop, speed);
            entry.TrackTime = entry.AnimationEnd;
            return entry;
        }

        /// <summary>
        /// Swaps the skeleton data (path without "_SkeletonData"); the caller runs Initialize.
        /// </summary>
        public static void ChangeDataAsset(SkeletonAnimation anim, string path)
        {
            anim.skeletonDataAsset = AppMain.Inst.ModelMgr.GetSkeletonAsset(path);
        }

        /// <summary>
        /// Shows the texture in the slot, as a region attachment named after it.
        /// </summary>
        public static void CreateRegionAttackmentByTexture(Slot slot, Texture2D tex)
        {
            slot.Attachment = new RegionAttachment(tex.name);
        }
    }
}

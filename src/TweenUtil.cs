using UnityEngine;
using DG.Tweening;

namespace Game
{
    public class TweenUtil
    {
        /// <summary>
        /// Moves the object's transform to target in time seconds, then calls cb once.
        /// </summary>
        public static Tweener Move(GameObject go, Vector3 target, float time, TweenCallback cb = null)
        {
            Tweener tw = go.transform.DOMove(target, time);
            if (cb != null)
            {
                tw.OnComplete(cb);
            }
            return tw;
        }
    }
}

/*
 * Holds a quadratic Bezier curve: start, center and end points, plus a duration. SetData fills
 * them and raises UseDataing. Clear zeroes the points and lowers the flag but leaves time
 * unchanged.
 */
using UnityEngine;

namespace Game
{
    public class FishCurveParam
    {
        public Vector3 startVec;
        public Vector3 endVec;
        public Vector3 centerVec;
        public float time;
        public bool flip;
        public bool UseDataing;

        public FishCurveParam()
        {
        }

        public void SetData(UnityEngine.Vector3 s, UnityEngine.Vector3 c, UnityEngine.Vector3 e, float t)
        { 
            startVec = s;
            centerVec = c;
            endVec = e;
            time = t;
            UseDataing = true;
        }

        /// <summary>
        /// 跳出去后结束屏幕，并且要移动到的高度
        /// </summary>
        /// <returns></returns>
        public Vector3 GetMarkVec()
        {
            float t = .75f;

            // Evaluates the curve at t = 0.75, where the weights are 0.0625, 0.375 and 0.5625. For
            // example, start (0,0,0), center (0,400,0) and end (800,0,0) give (450,150,0).
            var vec = (1f - t) * (1f - t) * startVec + 2f * t * (1f - t) * centerVec + t * t * endVec;

            return vec;
        }

        public void Clear()
        {
            UseDataing = false;
            startVec = UnityEngine.Vector3.zero;
            endVec = UnityEngine.Vector3.zero;
            centerVec = UnityEngine.Vector3.zero;
        }

    }
}

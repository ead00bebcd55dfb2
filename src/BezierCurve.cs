using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Moves its object along a quadratic Bezier curve by a fixed step: t grows by speed every
    /// 1/60 s of game time, and onEnd runs once when t reaches 1.
    /// </summary>
    public class BezierCurve : MonoBehaviour
    {
        private Vector3 startVec;
        private Vector3 centerVec;
        private Vector3 endVec;
        private float speed;
        private Action onEnd;
        /// <summary>
        /// Turns the object along its path when set.
        /// </summary>
        private bool rotate;
        private float t;
        private bool running;

        public void SetParams(Vector3 start, Vector3 center, Vector3 end, float speed, Action cb, bool rotate)
        {
            startVec = start;
            centerVec = center;
            endVec = end;
            this.speed = speed;
            onEnd = cb;
            this.rotate = rotate;
            t = 0;
            running = true;
            transform.position = start;
        }

        void Update()
        {
            if (!running)
            {
                return;
            }
            t = Mathf.Min(t + speed * Time.deltaTime * 60, 1);
            Vector3 pos = getPos(t);
            if (rotate)
            {
                Vector3 d = pos - transform.position;
                transform.eulerAngles = new Vector3(0, 0, (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI));
            }
            transform.position = pos;
            if (t >= 1)
            {
                running = false;
                if (onEnd != null)
                {
                    onEnd();
                }
            }
        }

        private Vector3 getPos(float p)
        {
            return Point(startVec, centerVec, endVec, p);
        }

        /// <summary>
        /// The point at p (0 to 1) of the quadratic Bezier curve from start through center to end.
        /// </summary>
        public static Vector3 Point(Vector3 start, Vector3 center, Vector3 end, float p)
        {
            return (1 - p) * (1 - p) * start + 2 * p * (1 - p) * center + p * p * end;
        }
    }
}

using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Moves its object along a quadratic Bezier curve by game time. t runs from 0 to 1 over
    /// continueTime, counted from startTime (Time.time); onEnd runs once when t reaches 1.
    /// With SelfUpdate false the owner calls UpdateTime itself.
    /// </summary>
    public class TimeBezierCurve : MonoBehaviour
    {
        public bool SelfUpdate = true;
        public float t;
        public float continueTime;

        private Vector3 startVec;
        private Vector3 centerVec;
        private Vector3 endVec;
        private float startTime;
        private Action onEnd;
        /// <summary>
        /// Turns the object along its path when set.
        /// </summary>
        private bool rotate;
        /// <summary>
        /// Facing of a rotated model: true when it looks right, so no half turn is added.
        /// </summary>
        private bool flip = true;
        private bool running;
        /// <summary>
        /// 0 plain; 1 speeds up along the path; 2 slows down. Time and t stay linear.
        /// </summary>
        private int changeType;

        void Update()
        {
            if (SelfUpdate)
            {
                UpdateTime();
            }
        }

        public void SetChangeType(int type)
        {
            changeType = type;
        }

        public void SetCurveParams(Vector3 start, Vector3 center, Vector3 end, float stime, float ctime, Action cb, bool rotate)
        {
            startVec = start;
            centerVec = center;
            endVec = end;
            startTime = stime;
            continueTime = ctime;
            onEnd = cb;
            this.rotate = rotate;
            t = 0;
            running = true;
            UpdateTime();
        }

        /// <summary>
        /// The fish's jump: starts now.
        /// </summary>
        public void SetFishParams(Vector3 start, Vector3 center, Vector3 end, float ctime, Action cb, bool flip, bool rotate)
        {
            this.flip = flip;
            SetCurveParams(start, center, end, Time.time, ctime, cb, rotate);
        }

        public void UpdateTime()
        {
            if (!running)
            {
                return;
            }
            t = continueTime > 0 ? Mathf.Clamp01((Time.time - startTime) / continueTime) : 1;
            transform.position = GetCheckTPos(t);
            if (rotate)
            {
                Vector3 d = getPos(Mathf.Min(t + 0.01f, 1)) - getPos(Mathf.Max(t - 0.01f, 0));
                float angle = (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI);
                transform.eulerAngles = new Vector3(0, 0, flip ? angle : angle + 180);
            }
            if (t >= 1)
            {
                running = false;
                if (onEnd != null)
                {
                    onEnd();
                }
            }
        }

        /// <summary>
        /// Where the object is at curve time ct.
        /// </summary>
        public Vector3 GetCheckTPos(float ct)
        {
            switch (changeType)
            {
                case 1:
                    ct = ct * ct;
                    break;
                case 2:
                    ct = 1 - (1 - ct) * (1 - ct);
                    break;
            }
            return getPos(ct);
        }

        private Vector3 getPos(float p)
        {
            return BezierCurve.Point(startVec, centerVec, endVec, p);
        }

        /// <summary>
        /// Holds the object where it is; t keeps its value.
        /// </summary>
        public void Pause()
        {
            running = false;
        }

        /// <summary>
        /// Ends the run without calling onEnd; t goes back to 0, so an owner that reads t in the
        /// same frame (QteMoveElementModel after its release) sees a curve not started.
        /// </summary>
        public void Stop()
        {
            running = false;
            onEnd = null;
            t = 0;
        }
    }
}

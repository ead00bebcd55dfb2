using System;
using UnityEngine;
using FairyGUI;

namespace Game
{
    /// <summary>
    /// Moves a UI object along a quadratic Bezier curve. Not a component: its owner calls Update
    /// each frame; t grows by speed every 1/60 s of game time and onEnd runs once at t = 1.
    /// </summary>
    public class UICurve
    {
        private GObject target;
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

        public void SetParams(GObject obj, Vector3 start, Vector3 center, Vector3 end, float speed, Action cb, bool rotate)
        {
            target = obj;
            startVec = start;
            centerVec = center;
            endVec = end;
            this.speed = speed;
            onEnd = cb;
            this.rotate = rotate;
            t = 0;
            running = true;
        }

        public void Update()
        {
            if (!running)
            {
                return;
            }
            t = Mathf.Min(t + speed * Time.deltaTime * 60, 1);
            Vector3 pos = getPos(t);
            if (rotate)
            {
                Vector3 d = pos - target.position;
                target.rotation = (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI);
            }
            target.position = pos;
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
            return BezierCurve.Point(startVec, centerVec, endVec, p);
        }
    }
}

/*
 * Slides its object Diff units left along x with DOTween. Start records the start and end points,
 * so StarMove must come after Start, and Reset snaps the object back; for example, a start x of
 * 100 ends at -200.
 */
using UnityEngine;
using DG.Tweening;

namespace Game
{
    public class WeatherMove : MonoBehaviour
    {

        public float time;
        private Vector3 StartVec = Vector3.zero;
        private Vector3 EndVec = Vector3.zero;
        public float Diff = 300f;
        // Use this for initialization
        void Start()
        {
            StartVec = this.gameObject.transform.position;
            EndVec = new Vector3(StartVec.x-Diff, StartVec.y, StartVec.z);
        }

        public void StarMove(float t)
        {
            time = t;
            this.transform.DOMove(EndVec, time, false);
        }

        public void Reset()
        {
            this.gameObject.transform.position = StartVec;
        }

    }
}

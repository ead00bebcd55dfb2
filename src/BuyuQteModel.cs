/*
 * A QTE object that, on Start, adds a time-based Bezier curve component and, if CurParam was
 * assigned, moves to the curve's start point. CurParam therefore has to be set before Unity calls
 * Start. curveOver flies the object to a fixed off-screen point over 2 seconds and then destroys
 * it.
 */
using UnityEngine;

namespace Game
{
    public class BuyuQteModel : UnityEngine.MonoBehaviour
    {
        TimeBezierCurve tbc;
        TargetCurveParam curParam;
        /// <summary>
        /// The off-screen point that curveOver flies to.
        /// </summary>
        UnityEngine.Vector3 targetVec = new UnityEngine.Vector3(-2000, 900, -55); 

        public BuyuQteModel()
        {
        }

        #region Model 方法

        void Start()
        {
            tbc = gameObject.AddComponent<TimeBezierCurve>();
            curveSet();
        }
               
        #endregion

        #region set get
        public TargetCurveParam CurParam
        {
            get
            {
                return curParam;
            }
            set{
                curParam = value;
            }
        }

        private void curveSet()
        { 
            if(curParam == null)
            {
                return;
            }
          
            // Finds the component that Start has just added.
            tbc = gameObject.GetComponent<TimeBezierCurve>();

            transform.position = curParam.startVec;

        }

        public void SetData()
        { 
        
        }
        #endregion

        /// <summary>
        /// 直接向前飞
        /// </summary>
        public void curveOver()
        {
            TweenUtil.Move(gameObject, targetVec, 2, moveOver);
        }

        void moveOver()
        {
            Destroy(gameObject);
        }
    }
}

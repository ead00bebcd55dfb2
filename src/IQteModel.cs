using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// What QteMoveElementModel drives on its note: a tap note (PointQteModel) or a hold note
    /// (LineQteModel).
    /// </summary>
    public interface IQteModel
    {
        void SetData(BuyuElementTemp temp, Action overCb, Action successCb, float td, int holdTime, MoveData movedata, float stime);
        void OnWarning();
        void OnTouchBegin(int score, int pos);
        void OnTouchEnd();
        void OnHit();
        void OnOver();
        void SetTargetPos(Vector3 pos, float checkT, float curT);
        void SetGold();
    }
}

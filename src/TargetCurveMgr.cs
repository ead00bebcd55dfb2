/*
 * Declares TargetCurveParam, the control points of a quadratic Bézier path, and EventNames, the
 * string keys passed to GEventCenter, such as UpdateMoney, UpdateShip and UpdateScore.
 */
using UnityEngine;

namespace Game
{
    public class TargetCurveParam
    {
        public Vector3 startVec;
        public Vector3 endVec;
        public Vector3 centerVec;
        public float time;
        public bool flip;
        public bool UseDataing;
        public Vector3 targetVec;

        private float initY = -900;

        public Vector3 GetMarkVec()
        {
            // Point three quarters along the curve: weights 0.0625 for start, 0.375 for center and
            // 0.5625 for end, which sum to 1.
            float t = 0.75f;
            Vector3 markVec = (1 - t) * (1 - t) * startVec + 2 * t * (1 - t) * centerVec + t * t * endVec;
            return markVec;
        }

        public void Clear()
        {
            // Resets the flag and the three control points; time, flip and targetVec keep their
            // values.
            UseDataing = false;
            startVec = Vector3.zero;
            endVec = Vector3.zero;
            centerVec = Vector3.zero;
        }

        private void calc(float t)
        {
            // Solves the control point so the curve passes through targetVec at parameter t. t
            // must lie strictly between 0 and 1, since 2t(1 - t) is zero at the ends. At t = 0.5
            // this gives center = 2 * target - (start + end) / 2.
            centerVec = (targetVec - ((1 - t) * (1 - t) * startVec + t * t * endVec)) / (2 * t * (1 - t));
        }
    }

    public class EventNames
    {
        /// <summary>
        /// Events are matched by these string values, so dispatchers and listeners should share the
        /// constants.
        /// </summary>
        public const string ClickFish = "clickfish";
        public const string CreateFish = "CreateFish";
        public const string CreateFishBait = "CreateFishBait";
        public const string ClickFishBait = "clickFishBait";
        public const string BuyuOver = "BuyuOver";
        public const string ShowFishHead = "ShowFishHead";
        public const string HideFishHead = "HideFishHead";
        public const string UpdateFishHp = "UpdateFishHp";

        public const string UpdateFishShippingHp = "UpdateFishShippingHp";
        public const string UpdateFishStun = "UpdateFishStun";
        public const string UpdateFishFreshness = "UpdateFishFreshness";

        public const string UpdateShipHp = "UpdateShipHp";
        public const string StartShipping = "StartShipping";

        public const string UpdateMoney = "UpdateMoney";
        public const string QteOneShow = "QteOneShow";
        public const string QteTwoShow = "QteTwoShow";

        public const string QteThreeShow = "QteThreeShow";
        public const string QteThreeHide = "QteThreeHide";

        public const string QteOneHide = "QteOneHide";
        public const string HitQteEle = "HitQteEle";
        public const string QteRoundOver = "QteRoundOver";
        public const string ShippingFishDead = "ShippingFishDead";

        public const string ShippingOver = "ShippingOver";
        public const string UpdateSpeedNum = "UpdateSpeedNum";
        public const string UpdateClickNum = "UpdateClickNum";

        public const string UpdateScore = "UpdateScore";

        public const string QuestStatusChange = "QuestStatusChange";

        public const string UpdateShip = "UpdateShip";
        public const string ChangeHitPoint = "ChangeHitPoint";
        public const string ChangeClickRange = "ChangeClickRange";


    }
}

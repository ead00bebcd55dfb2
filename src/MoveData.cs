using UnityEngine;
using System.Globalization;
using DG.Tweening;
using Coffee.UIEffects;
using Spine.Unity;
using Spine;

namespace Game
{
    /// <summary>
    /// 移动轨迹时间数据
    /// </summary>
    public class MoveData
    {
        /// <summary>
        /// 需要的temp数据
        /// </summary>
        public int id;

        /// <summary>
        /// 三条线段的起点位置
        /// </summary>
        public Vector3 Sv;

        /// <summary>
        /// 三条线段的终点位置
        /// </summary>
        public Vector3 Ev;

        /// <summary>
        /// 线段的中点位置
        /// </summary>
        public Vector3 Cv;

        /// <summary>
        /// 完美击中的区间最大值
        /// </summary>
        public float MaxT;

        /// <summary>
        /// 完美击中的区间最小值
        /// </summary>
        public float MinT;

        /// <summary>
        /// 击中的时间点
        /// </summary>
        public float CheckT;

        /// <summary>
        /// 击中的点左右的差距范围
        /// </summary>
        public float CheckRate;

        /// <summary>
        /// 警示提前
        /// </summary>
        public float WarningT;

        /// <summary>
        /// 根据轨迹模版创建
        /// </summary>
        /// <returns></returns>
        public static MoveData CreateByTempid(int id)
        {
            var temp = AppMain.Inst.ConfigMgr.ElementTrackConfig.Get(id);
            MoveData m = new MoveData();
            m.id = id;
            m.Sv = new Vector3(temp.startPos[0],temp.startPos[1],temp.startPos[2]);
            m.Ev = new Vector3(temp.endPos[0],temp.endPos[1],temp.endPos[2]);
            m.Cv = new Vector3(temp.centerPos[0],temp.centerPos[1],temp.centerPos[2]);
            // Config strings use a decimal point whatever the device's culture; float.Parse throws
            // on empty or malformed ones.
            m.MaxT = float.Parse(temp.goodEnd, CultureInfo.InvariantCulture);
            m.MinT = float.Parse(temp.goodStart, CultureInfo.InvariantCulture);
            m.CheckT = float.Parse(temp.hitTime, CultureInfo.InvariantCulture);
            m.CheckRate = float.Parse(temp.perfectRate, CultureInfo.InvariantCulture);
            m.WarningT = float.Parse(temp.warningTime, CultureInfo.InvariantCulture);
            formatTime(m,BuyuManager.Inst.gameSpeed);
            return m;
        }

         /// <summary>
        /// 格式化时间数值 
        /// </summary>
        /// <param name="speed"></param>
        private static void formatTime(MoveData data,float speed)
        {
            // Stretches each window around CheckT by the game speed, then clamps MaxT to at most
            // 0.9 and MinT and WarningT to at least 0.6.
            data.CheckRate = data.CheckRate*speed;
            // Example: CheckT 0.75, MaxT 0.8, speed 2 gives 0.85.
            data.MaxT = (data.MaxT-data.CheckT)*speed+data.CheckT;
            data.MaxT = Mathf.Min(data.MaxT,0.9f);
            // Example: MinT 0.7 with CheckT 0.75 at speed 2 gives 0.65; at speed 4 it would be
            // 0.55, which the clamp raises to 0.6.
            data.MinT = data.CheckT-(data.CheckT-data.MinT)*speed;
            data.MinT = Mathf.Max(data.MinT,0.6f);
            data.WarningT = data.CheckT-(data.CheckT-data.WarningT)*speed;
            data.WarningT = Mathf.Max(data.WarningT,0.6f);
        }
    }
}

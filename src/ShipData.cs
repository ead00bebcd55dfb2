/*
 * Holds one ship's stats for the save. CreateByTemp copies health and the three attack values from
 * a ShipTemp into a new ShipData. CurHp clamps health and raises an UpdateShipHp event on each
 * set. Temp is looked up by id and cached, not saved.
 */
using System;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class ShipData
    {
        public int id;
        public int maxHp;
        private int curHp;
        //饱食度（能量）
        public int attackFishing;//饱食度（钓鱼时属性）
        public int attackShipping;//饱食度（航海时属性）
        public int attackStun;
        [NonSerialized]
        private ShipTemp temp;

        public bool IsLife = true;

        public ShipData()
        {
        }
        /// <summary>
        /// Returns a fresh instance; the instance it is called on is left unchanged.
        /// </summary>
        public ShipData CreateByTemp(ShipTemp t)
        {
            ShipData shipdata = new ShipData();
            shipdata.id = t.id;
            shipdata.temp = t;
            shipdata.maxHp = t.health;
            shipdata.curHp = shipdata.maxHp;
            shipdata.attackFishing = t.attackFishing;
            shipdata.attackShipping = t.attackShipping;
            shipdata.attackStun = t.attackStun;
            return shipdata;
        }

        public ShipTemp Temp
        {
            get
            {
                if (temp == null)
                {
                    temp = AppMain.Inst.ConfigMgr.ShipConfig.Get(id);
                }
                return temp;
            }
        }

        public int CurHp
        {
            get
            {
                return curHp;
            }
            set
            {
                // Clamps into 0..maxHp. For example, 120 with maxHp 100 stores 100, and -5 stores
                // 0 and sets IsLife to false, which this setter never sets back to true.
                if (value >= maxHp)
                {
                    value = maxHp;
                }
                if (value <= 0)
                {
                    value = 0;
                    IsLife = false;
                }
                this.curHp = value;
                // The event is sent on every set, even when the stored value does not change.
                GEventCenter<string>.Inst.DispatchEvent("UpdateShipHp");
            }
        }

        public int HpStaus
        {
            get
            {
                // The percentage is rounded up: 45 out of 70 is 64.3, so 65.
                return Mathf.CeilToInt((curHp * 100) / (float)maxHp);
            }
        }
    }
}

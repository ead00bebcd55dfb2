/*
 * Pools hit and hold particle effects, keyed by an integer EffectType that selects the prefab.
 * Each getter returns the first pooled effect of the wanted type that is not in use, or creates
 * one, parents it under the fishing scene and adds it to the pool. An effect stays free until its
 * own Play sets UseFlag, so play an effect before asking for another of the same type, or the same
 * object comes back. Weather id 2 is folded into 1 for both hold and hit effects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class HitEffectMgr
    {
        private const string goodPath = "Effect/HitEffect/Prefab/EX_hit_Good1";

        private const string bai_up_Path = "Effect/HitEffect/Prefab/EX_BaiTian_HitUp";
        private const string bai_down_Path = "Effect/HitEffect/Prefab/EX_BaiTian_HitDown";
        private const string ye_up_Path = "Effect/HitEffect/Prefab/EX_YeWan_HitUp";
        private const string ye_down_Path = "Effect/HitEffect/Prefab/EX_YeWan_HitDown";


        private const string bai_hold = "Effect/HitEffect/Prefab/EX_BaiTian_HoldLoop";
        private const string ye_hold = "Effect/HitEffect/Prefab/EX_YeWan_HoldLoop";

        private const string holdEnd = "Effect/HitEffect/Prefab/EX_HoldEnd";

        private const string endshowHit = "Effect/HitEffect/Prefab/FishHitEffect";

        public static float EffectZIndex = -40;


        private const int goodType = 0;

        private const int bai_down_Type = 1;
        private const int bai_up_Type = 2;
        private const int ye_down_Type = 3;
        private const int ye_up_Type = 4;


        private List<HitEffect> hitEffectList;
        private List<HoldEffect> holdEffectList;

        public HitEffectMgr()
        {
            Init();
        }

        public void Init()
        {
            hitEffectList = new List<HitEffect>();
            holdEffectList = new List<HoldEffect>();
            // Prewarms one hold-end hit effect (type 99) and one hold effect for each of the two
            // hold types.
            createEffect(99);
            createHoldEffect(1);
            createHoldEffect(3);
        }

        public HoldEffect GetHoldEffect()
        {
            int type = WeatherMgr.Inst.curData.id;
            // Hold prefabs exist here only for types 1 and 3, so weather 2 shares the type 1 loop.
            if (type == 2) type = 1;

            foreach (var data in holdEffectList)
            {
                if (!data.UseFlag && data.EffectType == type)
                {
                    return data;
                }
            }
            return createHoldEffect(type);

        }

        public HitEffect GetLineHitEffect()
        {
            int type = 99;
            foreach (var data in hitEffectList)
            {
                if (!data.UseFlag && data.EffectType == type)
                {
                    return data;
                }
            }

            return createEffect(type);
        }

        public HitEffect GetHitEffect(int pos,int level)
        {
            int type = WeatherMgr.Inst.curData.id;
            if (type == 2) type = 1;
            // Combines weather, side and grade into one type: weather 1, pos 2, level 1 gives (10
            // + 2) * 1 = 12; weather 3, pos 1 gives 31; level 0 gives 0, the good effect. A
            // product with no case of its own, such as 22 from level 2, also loads the good
            // prefab.
            int effectType =  (type*10+ pos)*level;
            return GetEffectByType(effectType);
        }


        public HitEffect GetEffectByType(int type)
        {
            foreach (var data in hitEffectList)
            {
                if (!data.UseFlag && data.EffectType == type)
                {
                    return data;
                }
            }

            return createEffect(type);
        }

        public HitEffect GetEndShowEffect()
        {
            return GetEffectByType(199);
        }

        private HoldEffect createHoldEffect(int type)
        {
            string createName = string.Empty;
            switch (type)
            {
                case bai_down_Type:
                    createName = bai_hold;
                    break;
                case ye_down_Type:
                    createName = ye_hold;
                    break;
            }

            HoldEffect effect = AppMain.Inst.ModelMgr.CreateHitEffect(createName).GetComponent<HoldEffect>();
            effect.transform.SetParent(BuyuManager.Inst.scene.transform);
            holdEffectList.Add(effect);
            effect.EffectType = type;
            return effect;
        }

        private HitEffect createEffect(int type)
        {
            string createName = string.Empty;
            // Types 12 and 13 share one prefab, as do 32 and 33; every unlisted type loads the
            // good prefab.
            switch (type)
            {
                case goodType:
                    createName = goodPath;
                    break;
                //白天上
                case 11:
                    createName = bai_up_Path;
                    break;
                //白天下
                case 12:
                    createName = bai_down_Path;
                    break;
                case 13:
                    createName = bai_down_Path;
                    break;
                //晚上上
                case 31:
                    createName = ye_up_Path;
                    break;
                case 32:
                    createName = ye_down_Path;
                    break;
                case 33:
                    createName = ye_down_Path;
                    break;
                case 99:
                    createName = holdEnd;
                    break;
                case 199:
                    createName = endshowHit;
                    break;
                default:
                    createName = goodPath;
                    break;
            }

            HitEffect effect = AppMain.Inst.ModelMgr.CreateHitEffect(createName).GetComponent<HitEffect>();
            // Parenting under the scene makes the effect move and be destroyed along with that
            // transform.
            effect.transform.SetParent(BuyuManager.Inst.scene.transform);
            hitEffectList.Add(effect);
            // Later getters match on EffectType, so each distinct computed type builds its own
            // pool entries.
            effect.EffectType = type;
            return effect;
        }

        public void Dispose()
        {
            // Destroys every pooled hit effect's GameObject and drops the list, so a repeated call
            // returns at once.
            if (null == hitEffectList) return;

            foreach (HitEffect effect in hitEffectList)
            {
                Object.Destroy(effect.gameObject);
            }
            hitEffectList.Clear();
            hitEffectList = null;
        }
    }
}

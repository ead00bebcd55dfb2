/*
 * Static pools for note elements and scenery objects. Init reads the scenery list, creates the
 * combo effect and pre-creates one element per id. Hold types (left or right clicking) go to the
 * line pool and all others to the point pool. The getters reuse an element that is not in use and
 * has the same config id, or create and pool a new one; GetCanClickModel picks which active
 * element a press hits. Dispose destroys every pooled object and nulls the lists; InitModel
 * recreates them, so Get calls need an Init with at least one id first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class QteModelMgr
    {
        private static List<QteMoveElementModel> normalQteList;

        private static List<ElementModel> moveList;

        private static List<QteMoveElementModel> lineQteList;

        private static string[] moveModelName;

        private static Transform comboEffectGo;

        public static void Init(List<int> initList)
        {
            // Scenery resource names that GetMoveModel picks from at random.
            moveModelName = AppMain.Inst.ConfigMgr.GameConfig.Get(1).scenery;

            LoadComboEffect();

            Debug.Log("需要初始化的 数量 " + initList.Count);
            foreach (int eleid in initList)
            {
                InitModel(eleid);
            }
        }


        /// <summary>
        /// Scratch list, cleared and refilled on each call.
        /// </summary>
        private static List<QteMoveElementModel> getList = new List<QteMoveElementModel>();
        public static QteMoveElementModel GetCanClickModel(int pos)
        {
            getList.Clear();
            if (null != normalQteList)
            {
                foreach (var model in normalQteList)
                {
                    // Only in-use elements whose CheckClick passes are candidates, taken from both
                    // pools.
                    if (model.UseFlag && model.CheckClick())
                    {
                        getList.Add(model);
                    }
                }
            }

            if (null != lineQteList)
            {
                foreach (var model in lineQteList)
                {
                    if (model.UseFlag && model.CheckClick())
                    {
                        getList.Add(model);
                    }
                }
            }

            if (getList.Count == 0)
            {
                return null;
            }


            // Picks the element furthest along its timeCurve, and a tie with the current best goes
            // to the one on the pressed side. Example, left press: right-side A at t 0.8, then
            // left-side B at 0.8, gives B.
            QteMoveElementModel maxModel = null;
            float maxT = 0;

            foreach (var model in getList)
            {
                if (model.timeCurve.t > maxT)
                {
                    maxModel = model;
                    maxT = model.timeCurve.t;
                }
                else if (model.timeCurve.t == maxModel.timeCurve.t && model.eleTemp.clickPos == pos)
                {
                    maxModel = model;
                }
            }

            // A winner on the other side blocks the press rather than falling back: right-side A
            // at 0.9 and left-side B at 0.5 give null for a left press.
            if (maxModel.eleTemp.clickPos != pos && maxModel.eleTemp.clickPos != QteClickMgr.TwoPos)
            {
                return null;
            }

            return maxModel;
        }

        private static void InitModel(int eleid)
        {
            if (null == normalQteList)
            {
                normalQteList = new List<QteMoveElementModel>();
            }
            if (null == lineQteList)
            {
                lineQteList = new List<QteMoveElementModel>();
            }

            BuyuElementTemp temp = AppMain.Inst.ConfigMgr.BuyuElementConfig.Get(eleid);
            // Same hold test as QteClickMgr.IsLine: left and right holds use line objects,
            // everything else a point object built from the config's model name.
            if (temp.clickType == QteClickMgr.ClickType_Left_Clicking || temp.clickType == QteClickMgr.ClickType_Right_Clicking)
            {
                QteMoveElementModel model = createLineElement();
                model.Init(temp);
                lineQteList.Add(model);
            }
            else
            {
                QteMoveElementModel model = createPointElement(temp.modelName);
                model.Init(temp);
                normalQteList.Add(model);
            }
        }

        public static QteMoveElementModel GetModel(BuyuElementTemp temp, float startTime, float timediff, int holdTime)
        {
            if (temp.clickType == QteClickMgr.ClickType_Left_Clicking || temp.clickType == QteClickMgr.ClickType_Right_Clicking)
            {
                return GetLineModel(temp, startTime, timediff, holdTime);
            }
            return GetPointModel(temp, startTime, timediff, holdTime);
        }

        public static QteMoveElementModel GetLineModel(BuyuElementTemp temp, float startTime, float timediff, int holdTime)
        {
            foreach (var data in lineQteList)
            {
                // Reuse is per config id, so different ids never share an element.
                if (!data.UseFlag && data.eleTemp.id == temp.id)
                {
                    data.SetData(temp, startTime, timediff, holdTime);
                    return data;
                }
            }

            QteMoveElementModel model = createLineElement();
            model.SetData(temp, startTime, timediff, holdTime);
            lineQteList.Add(model);

            return model;
        }

        private static QteMoveElementModel createLineElement()
        {
            return AppMain.Inst.ModelMgr.CreateLineQteElement().AddComponent<QteMoveElementModel>();
        }

        public static QteMoveElementModel GetPointModel(BuyuElementTemp temp, float startTime, float timediff, int holdTime)
        {
            bool gold = false;
            // Only single-side taps can turn gold, and only when the roll is 29 or more.
            if (temp.clickType == QteClickMgr.ClickType_Left_Click || temp.clickType == QteClickMgr.ClickType_Right_Click)
            {
                int roll = RandomUtil.Random(0, 30);
                if (roll >= 29)
                {
                    gold = true;
                }
            }


            foreach (var data in normalQteList)
            {
                if (!data.UseFlag && data.eleTemp.id == temp.id)
                {
                    data.SetData(temp, startTime, timediff, holdTime);
                    if (gold)
                    {
                        data.SetGold();
                    }
                    return data;
                }
            }

            // A new element joins the pool and is reused once it is no longer in use.
            QteMoveElementModel model = createPointElement(temp.modelName);
            model.SetData(temp, startTime, timediff, holdTime);
            if (gold)
            {
                model.SetGold();
            }
            normalQteList.Add(model);

            return model;
        }

        private static QteMoveElementModel createPointElement(string path)
        {
            QteMoveElementModel model = AppMain.Inst.ModelMgr.CreateQteMoveElement(ResUtil.GetBuyuQteMoveElementAssetPath(path)).AddComponent<QteMoveElementModel>();
            model.Name = path;
            return model;
        }

        public static ElementModel GetMoveModel()
        {
            if (null == moveList)
            {
                moveList = new List<ElementModel>();
            }
            // Random index across the scenery names; moveModelName is set by Init, which must run
            // first.
            int rand = RandomUtil.Random(0, moveModelName.Length);
            string resPath = moveModelName[rand];

            foreach (var data in moveList)
            {
                // Reused objects are reset with ReBorn; a newly created one is returned as
                // created.
                if (!data.UseFlag && data.Name == resPath)
                {
                    data.ReBorn();
                    return data;
                }
            }

            ElementModel model = createMoveObject(resPath);
            moveList.Add(model);
            return model;
        }

        private static ElementModel createMoveObject(string path)
        {
            ElementModel data =
                AppMain.Inst.ModelMgr.CreateMoveElement(ResUtil.GetMoveElementAssetPath(path)).
                GetComponent<ElementModel>();
            data.Name = path;
            return data;
        }

        private static Dictionary<int, MoveData> movedataDic = new Dictionary<int, MoveData>();

        public static MoveData GetMoveDataByType(int type)
        {
            // Recreated after Dispose nulls it; each type's MoveData is built once and then served
            // from the cache.
            if (null == movedataDic)
            {
                movedataDic = new Dictionary<int, MoveData>();
            }
            if (movedataDic.ContainsKey(type))
            {
                return movedataDic[type];

            }

            var temp = MoveData.CreateByTempid(type);
            movedataDic.Add(type, temp);
            return temp;
        }

        public static void LoadComboEffect()
        {
            comboEffectGo = AppMain.Inst.ModelMgr.CreateComboEffect().transform;
        }

        public static void ShowComboEffect()
        {
            // Only activates the object made by LoadComboEffect.
            comboEffectGo.gameObject.SetActive(true);
        }

        public static void Dispose()
        {
            if (null != comboEffectGo)
            {
                GameObject.Destroy(comboEffectGo.gameObject);
            }

            // Destroys the GameObject of every pooled element and scenery object, then clears and
            // nulls each list.
            if (null != normalQteList)
            {
                foreach (QteMoveElementModel model in normalQteList)
                {
                    GameObject.Destroy(model.gameObject);
                }
                normalQteList.Clear();
                normalQteList = null;
            }

            if (null != moveList)
            {
                foreach (ElementModel model in moveList)
                {
                    GameObject.Destroy(model.gameObject);
                }
                moveList.Clear();
                moveList = null;
            }

            if (null != lineQteList)
            {
                foreach (QteMoveElementModel model in lineQteList)
                {
                    GameObject.Destroy(model.gameObject);
                }
                lineQteList.Clear();
                lineQteList = null;
            }

            if (null != movedataDic)
            {
                movedataDic.Clear();
                movedataDic = null;
            }
        }
    }
}

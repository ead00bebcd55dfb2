/*
 * Creates scene objects from prefabs loaded through AppMain.Inst.ResMgr.Load. Plain prefabs go
 * through CreateModel, which loads and instantiates. Spine prefabs go through createSpineModel,
 * which can also swap in a skeleton loaded by GetSkeletonAsset and rebuild the SkeletonAnimation.
 * The public Create methods mostly pick a fixed prefab path; some add a folder prefix to a
 * caller-supplied skeleton name, and a few attach an extra component before returning the new
 * instance, which each call creates afresh.
 */
using UnityEngine;
using Spine.Unity;

namespace Game
{
    public class ModelManager : MonoBehaviour
    {


        /// <summary>
        /// Bait sprites use the 128×128 region that starts at the texture's origin, centred on this
        /// pivot; the texture must be at least that large for Sprite.Create to accept the rect.
        /// </summary>
        private Rect baitRect = new Rect(0, 0, 128, 128);
        private Vector2 baitPivot = Vector2.one * 0.5f;

        private const string shipPrefabPath = "Model/Prefab/Ship/Chuan";
        private const string haiPrefabPath = "Model/Prefab/Hai";
        private const string fishPrefabPath = "Model/Prefab/Fish";
        private const string zhonghaiPrefabPath = "Model/Prefab/ZhonghaiWave";
        private const string BaitPrefabPath = "Model/Prefab/Bait";
        private const string FishBaitPrefabPath = "Model/Prefab/FishBait";

        private const string ShuihuaPrefabPath = "Model/Prefab/Shuihua";
        private const string ShuihuaEffectBigPrefabPath = "Effect/ShuiEffect/Prefab/EX_DaYu_ShuiHua";
        private const string ShuihuaEffectSmallPrefabPath = "Effect/ShuiEffect/Prefab/EX_Xyu_ShuiHua";
        private const string ShuihuaEffectBaitPrefabPath = "Effect/ShuiEffect/Prefab/Bait_ShuiHua";


        private const string QteSmallModelPrefabPath = "Model/Prefab/QteSmallModel";
        private const string QteBigModelPrefabPath = "Model/Prefab/QteBigModel";
        private const string QteBodyModelPrefabPath = "Model/Prefab/QteBodyModel";
        private const string QteBodyModelBadPrefabPath = "Model/Prefab/QteBodyModel_bad";
        private const string BuyuPrefabPath = "Model/Prefab/Scene/Buyu";
        private const string YunyuPrefabPath = "Model/Prefab/Scene/Yunyu";
        private const string ClickEffectPrefabPath = "Model/Prefab/ClickEffect";
        private const string WeatherPrefabPath = "Model/Prefab/Scene/Weather";
        private const string RainEffectPrefabPath = "Effect/Weather/Prefab/Weather_rain";
        private const string FlashEffectPrefabPath = "Effect/Weather/Prefab/Weather_flash";
        private const string SpineUIPrefabPath = "Model/Prefab/SpineUI";
        private const string RoleModelPrefabPath = "Model/Prefab/Ship/Role";
        private const string ShipRoleModelPrefabPath = "Model/Prefab/Ship/ShipRole";

        private const string BuyuQteElePrefabPath = "Model/Prefab/Element/qteEle";
        private const string BuyuQteEffectPrefabPath = "Effect/HitEffect/Prefab/EX_hit1";
        // Use this for initialization


        void Awake()
        {
            Init();
        }


        void Init()
        {

        }



        /// <summary>
        /// Loads the prefab and returns a new instance; the cast assumes the loaded asset is a
        /// GameObject, so a path to any other asset type throws InvalidCastException.
        /// </summary>
        GameObject CreateModel(string prefab)
        {
            var goRes = AppMain.Inst.ResMgr.Load(prefab);
          
            return (GameObject)Instantiate(goRes);
        }

      

        /// <summary>
        /// Instantiates a Spine prefab that must carry a SkeletonAnimation. A non-empty assetPath
        /// replaces the skeleton data with GetSkeletonAsset(assetPath); an empty one keeps whatever
        /// the prefab already references. When init is true, Initialize(true) rebuilds the
        /// animation from the current skeleton data; callers that pass false have to initialize it
        /// themselves.
        /// </summary>
        GameObject createSpineModel(string prefab, string assetPath, bool init)
        {
            var goRes = AppMain.Inst.ResMgr.Load(prefab);
            GameObject go = (GameObject)Instantiate(goRes);
            SkeletonAnimation ani = go.GetComponent<SkeletonAnimation>();
            if (!string.IsNullOrEmpty(assetPath))
            {
                ani.skeletonDataAsset = GetSkeletonAsset(assetPath);
            }
            if (init)
            {
                ani.Initialize(true);
            }
            return go;
        }

        /// <summary>
        /// 替换动画
        /// </summary>
        /// <param name="ani"></param>
        /// <param name="assetPath"></param>
        /// <param name="init"></param>
        public void ChangeSpineAsset(SkeletonAnimation ani, string assetPath, bool init = true)
        {

            // Prefixes "Model/Fish/", so callers pass the same short name as CreateFish; for
            // example "A" resolves to "Model/Fish/A_SkeletonData".
            ani.skeletonDataAsset = GetSkeletonAsset("Model/Fish/" + assetPath);
            if (init)
            {
                ani.Initialize(true);
            }
        }

        /// <summary>
        /// 获取一个鱼预设
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public GameObject CreateFish(string path)
        {
            // Fish share one prefab; only the skeleton data differs, chosen from the Model/Fish
            // folder by the caller's name.
            return createSpineModel(fishPrefabPath, "Model/Fish/" + path,true);
        }

        /// <summary>
        /// 获取船的预设
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public GameObject CreateChuan(string path)
        {
            return createSpineModel(shipPrefabPath, string.Empty, true);
        }

        /// <summary>
        /// 海模型
        /// </summary>
        /// <returns></returns>
        public GameObject CreateHai()
        {
            return CreateModel(haiPrefabPath);
        }

        /// <summary>
        /// 水花
        /// </summary>
        public GameObject CreateShuihua(string path)
        {
            // Splash skeletons come from the Model/Other folder rather than Model/Fish.
            return createSpineModel(ShuihuaPrefabPath, "Model/Other/" +path, true);
        }

        public GameObject CreateShuihuaBigEffect()
        {
            return CreateModel(ShuihuaEffectBigPrefabPath);
        }

        public GameObject CreateShuihuaSmallEffect()
        {
            return CreateModel(ShuihuaEffectSmallPrefabPath);
        }

        public GameObject CreateBaitEffect()
        {
            return CreateModel(ShuihuaEffectBaitPrefabPath);
        }

        /// <summary>
        /// 创建点击特效
        /// </summary>
        /// <returns></returns>
        public GameObject CreateClickEffect()
        {
            return createSpineModel(ClickEffectPrefabPath, string.Empty, true);
        }

        /// <summary>
        /// 中海
        /// </summary>
        /// <returns></returns>
        public GameObject CreateZhonghai()
        {
            var goRes = AppMain.Inst.ResMgr.Load(zhonghaiPrefabPath);
            return (GameObject)Instantiate(goRes);
        }


        /// <summary>
        /// Bait is a sprite, not a Spine model: each call wraps the texture at path in a new Sprite
        /// and assigns it to the prefab's SpriteRenderer.
        /// </summary>
        public GameObject CreateBait(string path) {
            var goRes = AppMain.Inst.ResMgr.Load(BaitPrefabPath);
           
            GameObject art = (GameObject)Instantiate(goRes);
            // A pixels-per-unit value of 1 makes the sprite 128 world units across; the as-cast
            // yields null when the asset at path is not a Texture2D.
            Sprite spr = Sprite.Create(AppMain.Inst.ResMgr.Load(path) as Texture2D, baitRect, baitPivot, 1);
            art.GetComponent<SpriteRenderer>().sprite = spr;
            return art;
        }

        public GameObject CreateFishBait()
        {
            var goRes = AppMain.Inst.ResMgr.Load(FishBaitPrefabPath);
          
            return (GameObject)Instantiate(goRes);
        }


        /// <summary>
        /// 创建布鱼场景
        /// </summary>
        /// <returns></returns>
        public GameObject CreateBuyu()
        {
            return CreateModel(BuyuPrefabPath);
        }

        /// <summary>
        /// 创建天气模型
        /// </summary>
        /// <returns></returns>
        public GameObject CreateWeather()
        {
            // WeatherCom is added at runtime, and its Start looks up the sky and sea objects by
            // name and starts the weather cycle, so those scene objects must already exist when
            // this instance starts.
            GameObject go = CreateModel(WeatherPrefabPath);
            go.AddComponent<WeatherCom>();
            return go;
        }

        /// <summary>
        /// 创建云雨背景
        /// </summary>
        /// <returns></returns>
        public GameObject CreateYunyu()
        {
            GameObject go = CreateModel(YunyuPrefabPath);
            // Instantiate gives copies a "(Clone)" suffix; this resets the object to the plain
            // name "Yunyu".
            go.name = "Yunyu";
            return go;
        }

        public GameObject CreateGold()
        {
            return CreateModel("Model/Prefab/Gold");
        }

        /// <summary>
        /// 创建鱼身体上的小qte
        /// </summary>
        /// <returns></returns>
        public GameObject CreateQteSmallModel()
        {
            return createSpineModel(QteSmallModelPrefabPath, string.Empty, true);
        }

        /// <summary>
        /// 创建鱼身体上的大qte
        /// </summary>
        /// <returns></returns>
        public GameObject CreateQteBigModel()
        {
            return createSpineModel(QteBigModelPrefabPath, string.Empty, true);
        }

        public GameObject CreateQteBodyModel()
        {
            return createSpineModel(QteBodyModelPrefabPath, string.Empty, true);
        }

        public GameObject CreateQteBodyBadModel()
        {
            return createSpineModel(QteBodyModelBadPrefabPath, string.Empty, true);
        }


        /// <summary>
        /// 销毁模型
        /// </summary>
        /// <param name="go"></param>
        public void DisposeModel(GameObject go)
        {

        }

        /// <summary>
        /// Appends "_SkeletonData" to the given path, so callers pass the path without that suffix;
        /// the cast throws if a different asset type loads and passes null through if nothing
        /// loads.
        /// </summary>
        public SkeletonDataAsset GetSkeletonAsset(string path)
        {
            
            return (SkeletonDataAsset)AppMain.Inst.ResMgr.Load(path + "_SkeletonData");


        }

        public GameObject CreateRainEffect()
        {
            return CreateModel(RainEffectPrefabPath);
        }

        public GameObject CreateFlashEffect()
        {
            return CreateModel(FlashEffectPrefabPath);
        }

        /// <summary>
        /// Unlike CreateFish, path gets no folder prefix here and must be the full resource path
        /// without the _SkeletonData suffix.
        /// </summary>
        public GameObject CreateSpineModelForUI(string path,bool init = true)
        {
            return createSpineModel(SpineUIPrefabPath, path, init);
        }

        public GameObject CreateRoleModel(string path)
        {
            return createSpineModel(RoleModelPrefabPath, string.Empty, true);
        }

        public GameObject CreateShipRoleModel()
        {
            return CreateModel(ShipRoleModelPrefabPath);
        }

        /// <summary>
        /// 创建可移动元素
        /// </summary>
        /// <returns></returns>
        public GameObject CreateMoveElement(string path)
        {
            // Uses the same Spine UI prefab as CreateSpineModelForUI, with ElementModel added
            // after the skeleton has been initialized.
            GameObject go = createSpineModel(SpineUIPrefabPath, path, true);
            go.AddComponent<ElementModel>();
            return go;
        }

        public GameObject CreateQteMoveElement(string path)
        {
            return createSpineModel(BuyuQteElePrefabPath, path, true);
        }


        public GameObject CreateLineQteElement()
        {
            var goRes = AppMain.Inst.ResMgr.Load("Model/Prefab/Element/LineEle");
            return (GameObject)Instantiate(goRes);
        }


        public GameObject CreateHitEffect(string path)
        {

            // Takes a complete prefab path from the caller instead of a fixed constant.
            return CreateModel(path);

        }

        public GameObject CreateComboEffect()
        {
            return CreateModel("Model/Prefab/ComboHoldEffect");
        }

    }
}

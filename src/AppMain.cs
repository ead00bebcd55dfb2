using UnityEngine;

namespace Game
{
    /// <summary>
    /// The program's start, placed on the first scene object. Awake makes every manager; the
    /// MonoBehaviour ones live as components on this object. ResMgr comes before ConfigManager,
    /// because ConfigManager reads its tables through ResMgr in its own Awake.
    /// </summary>
    public class AppMain : MonoBehaviour
    {
        public static AppMain Inst;

        public ViewManager ViewMgr;
        public SoundManager SoundMgr;
        public ConfigManager ConfigMgr;
        public ResourceManager ResMgr;
        public SaveManager SaveMgr;
        public ModelManager ModelMgr;
        public ObjectPoolManager PoolMgr;
        public ShareTool ShareTool;

        void Awake()
        {
            Inst = this;
            ResMgr = new ResourceManager();
            SaveMgr = new SaveManager();
            ViewMgr = new ViewManager();
            PoolMgr = new ObjectPoolManager();
            ShareTool = new ShareTool();
            ConfigMgr = gameObject.AddComponent<ConfigManager>();
            SoundMgr = gameObject.AddComponent<SoundManager>();
            ModelMgr = gameObject.AddComponent<ModelManager>();
        }

        void Start()
        {
            GameConst.Init();
            TakingDataRoot.Inst.Init();
            HttpMsgHandler.InitMsgHandler();
            TcpMsgHandler.InitMsgHandler();
            // Must run before the round's panels are built.
            QteScoreConfig.AddPackage();
            // Nothing else drives the round.
            gameObject.AddComponent<BuyuTiker>();
            ViewMgr.GetView<StartPanel>(ViewName.StartPanel).Show();
        }

        /// <summary>
        /// The user's save is written when the game closes or goes to the background.
        /// </summary>
        void OnApplicationQuit()
        {
            SaveMgr.SaveUser();
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SaveMgr.SaveUser();
            }
        }
    }
}

/*
功能:统一客户端程序启动入口；管理客户端系统
*/
using System;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Game.
    /// </summary>
    public class GameClient
    {
        public const string streamingAssetsFileListPath = "StreamingAssetsFileList.txt";

        /// <summary>
        /// Protected, so outside code gets the shared object through instance.
        /// </summary>
        protected GameClient()
        {
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static GameClient instance
        {
            get
            {
                // _instance is assigned before Initialize runs, so any read of instance during
                // Initialize returns this object instead of building a second one; if Initialize
                // returns early, the object is still kept and Initialize is not run again.
                if (_instance == null)
                {
                    _instance = new GameClient();
                    _instance.Initialize();

                    UnityEngine.Debug.Log("[Singleton] An instance of Game class is created.");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Gets the client preferences.
        /// </summary>
        /// <value>The client preferences.</value>
        public ClientPref preferences { get; protected set; }

        /// <summary>
        /// Gets the coroutine manager.
        /// </summary>
        /// <value>The coroutine manager.</value>
        public Quaterex_CoroutineManager coroutineManager { get; protected set; }

        /// <summary>
        /// Gets the task manager.
        /// </summary>
        /// <value>The task manager.</value>
        public TaskManager taskManager { get; protected set; }

        /// <summary>
        /// Gets the res manager.
        /// </summary>
        /// <value>The res manager.</value>
        public ResourceManager resourceManager { get; protected set; }

        /// <summary>
        /// Gets the audio manager.
        /// </summary>
        /// <value>The audio manager.</value>
        public AudioManager audioManager
        { get; protected set; }

        /// <summary>
        /// Gets the scene manager.
        /// </summary>
        /// <value>The scene manager.</value>
        public SceneManager sceneManager { get; protected set; }

        /// <summary>
        /// Gets the config data loader.
        /// </summary>
        /// <value>The config data loader.</value>
        public ConfigDataLoader.ClientConfigDataLoader configLoader { get; protected set; }

        /// <summary>
        /// Gets or sets the server connection.
        /// </summary>
        /// <value>The server connection.</value>
        public LibClient.IClient serverConnection { get; set; }

        /// <summary>
        /// Gets or sets the player context.
        /// </summary>
        /// <value>The player context.</value>
        public PlayerContext playerContext { get; protected set; }

        public String UserUID { get; set; }

        public String ChannelID { get; set; }

        /// <summary>
        /// 选择的服务器
        /// </summary>
        /// <value></value>
        public ServerListItem LoginServer { get; set; }

        private static GameClient _instance;

        /// <summary>
        /// Kept so Destroy can detach the same three handlers it attached.
        /// </summary>
        private Quaterex_HeartBeat heartBeat;

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        protected void Initialize()
        {
            // Registered first so unhandled exceptions thrown during the rest of startup are
            // already logged.
            GlobalExceptionHandler.SetGloablExceptionHandler();

            // Every later step reads preferences, so without them nothing else is set up and the
            // managers stay null.
            if(!LoadClientPreferences()) return;

            // MUST first set the MainThread
            Debug.MainThread = System.Threading.Thread.CurrentThread;

            // The Unity log is on unless preferences disable it; log files go under the temporary
            // cache path in a Log folder.
            Quaterex.ProjectM.Log.LogManager.Instance.Initlize(
               !preferences.DisableUnityEngineLog, 
               true,
               UnityEngine.Application.temporaryCachePath + "/Log/", "Log");


            resourceManager = ResourceManager.instance;
            // The five preference flags select where assets are loaded from in the editor and how
            // resource dependencies are handled; a false result stops startup before audio and the
            // heartbeat hooks are set up.
            bool initRet = resourceManager.Initialize(
                preferences.LoadAssetFromBundleInEditorPlayModeFromBuildPath,
                preferences.LoadAssetFromBundleInEditorPlayModeFromDownloadPath,
                preferences.LoadAssetFromResourcesInEditorPlayMode,
                preferences.RestoreDependenceInLoadAssetFromResource,
                preferences.WorkWithPreRestoreRes
                );
            if (initRet == false)
            {
                UnityEngine.Debug.LogError("resourceManager.Initialize fail");
                return;
            }

            audioManager = AudioManager.Instance;
            if(!audioManager.Initlize())
            {
                UnityEngine.Debug.LogError("audioManager.Initialize fail");
                return;
            }


            // Caps rendering at 60 frames per second.
            UnityEngine.Application.targetFrameRate = 60;
            coroutineManager = Quaterex_CoroutineManager.instance;
            sceneManager = SceneManager.instance;
            taskManager = TaskManager.instance;
            

            heartBeat = Quaterex_HeartBeat.instance;
            // The hooks are attached only after every manager that Tick uses has been assigned, so
            // the first Update finds them set.
            heartBeat.onUpdating += Tick;
            heartBeat.onFixedUpdating += FixedTick;
            heartBeat.onDestroying += Destroy;

            if(preferences.WorkWithPlatformSDK)
            {
                // The result handler is attached before StartInit, so a result reported during
                // StartInit is still caught.
                SDK.SDKManager.instance.EventOnInitEnd += (ret, msg) => {
                    if (ret != (int)SDK.SDKManager.SDKInitRet.Success)
                    {
                        Debug.LogError(string.Format( "SDKManager OnInitEnd fail ret={0} {1}", ret, msg));
                    }
                    else
                    {
                        Debug.Log("SDKManager OnInitEnd Success");
                    }

                };

                SDK.ISDKProvider provider = SDK.SDKManager.instance.FindSDKProvider();
                if (provider == null)
                {
                    Debug.LogError("SDKManager FindSDKProvider fail");
                    // This return also skips the DataEye setup below.
                    return;
                }
                SDK.SDKManager.instance.StartInit(provider);
            }

            if (preferences.WorkWithDataEye)
            {
                DataEyeManger.instance.Init();
            }

        }

        /// <summary>
        /// Initlizes for game start.
        /// </summary>
        /// <returns><c>true</c>, if for game start was initlized, <c>false</c> otherwise.</returns>
        public bool InitlizeForGameStart()
        {
            // Closes any connection left from an earlier start, so a restart from login never
            // keeps two open.
            if (serverConnection != null)
            {
                serverConnection.Close();
                serverConnection = null;
            }

            if (resourceManager.InitlizeForGameStart() == false)
            {
                UnityEngine.Debug.LogError("resourceManager.InitlizeForGameStart fail");
                return false;
            }

            // Config data is loaded before process data and before the player context, in that
            // order.
            InitlizeForGameStartForConfigureData();

            // The process data loader is static and survives restarts, so it is loaded only on the
            // first game start of the process.
            if (BattleSimulater.BattleSimulaterManager.ProcessDataLoader == null)
            {
                if (LoadProcessData() == false)
                {
                    UnityEngine.Debug.LogError("LoadProcessData fail");
                    return false;
                }
            }

            UnityEngine.Debug.Log(string.Format("GameClient.InitlizeForGameStart LoadProcessData end t={0}",
                System.DateTime.Now));

            playerContext = new PlayerContext(instance.preferences.ClientVersion);

            UnityEngine.Debug.Log(string.Format("GameClient.InitlizeForGameStart PlayerContext() end t={0}",
                System.DateTime.Now));

            // The connection is built from the new player context, so the context has to exist
            // first.
            serverConnection = LibClient.ClientFactory.CreateClient(playerContext);

            UnityEngine.Debug.Log(string.Format("GameClient.InitlizeForGameStart CreateClient() end t={0}",
                System.DateTime.Now));

            bool initRet =  playerContext.InitlizeForGameStart();

            // A failed player context setup is only logged; the method still returns true.
            if (initRet == false)
            {
                UnityEngine.Debug.LogError("playerContext.InitlizeForGameStart Fail");
            }

            UnityEngine.Debug.Log(string.Format("GameClient.InitlizeForGameStart playerContext.InitlizeForGameStart() end t={0}",
                System.DateTime.Now));

            return true;
        }

        /// <summary>
        /// Picks how the config loader is built. On iPhone it always parses the CSV data. Elsewhere
        /// it compares the download sequence with the sequence stored for the binary snapshot. If
        /// they differ, or the optimization is off, it parses (or reuses a loader already set) and
        /// writes a new snapshot. If they match, it reads the snapshot back. E.g. download 5,
        /// stored 5, optimization on: read the snapshot; stored 4: rebuild and store 5.
        /// </summary>
        private void InitlizeForGameStartForConfigureData()
        {
            UnityEngine.Debug.Log(string.Format("GameClient.InitlizeForGameStart init ClientConfigDataLoader start t={0}",
                System.DateTime.Now));

            if (Utils.GetCurrentPlatform() == "iPhone")
            {
                configLoader = new ConfigDataLoader.ClientConfigDataLoader("/DataRoot/ConfigData/");
                LogicData.LogicDataHelper.ConfigDataLoader = configLoader;
            }
            else
            {
                String configDataSerializedFilePath = Utils.GetFilePersistentPath("ConfigDataSerialized.dat");
                int downloadSeq = QuaterexDownloadManager.Instance.GetDwonloadSeq();
                int configDataSerializedSeq = GetConfigDataSerializedSeq();
                if (downloadSeq != configDataSerializedSeq || GameClient.instance.preferences.UseConfigDataLoaderOptimize == false)
                {
                    //创建ConfigDataLoader对象，该对象会加载配表数据并解析csv数据
                    if (LogicData.LogicDataHelper.ConfigDataLoader == null)
                    {
                        // A loader left from an earlier start in this process is reused and only
                        // written out again.
                        configLoader = new ConfigDataLoader.ClientConfigDataLoader("/DataRoot/ConfigData/");
                        LogicData.LogicDataHelper.ConfigDataLoader = configLoader;
                    }
                    //创建ConfigDataLoader的序列化文件
                    System.IO.FileStream f = new System.IO.FileStream(configDataSerializedFilePath, System.IO.FileMode.Create);
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    try
                    {
                        formatter.Serialize(f, LogicData.LogicDataHelper.ConfigDataLoader);
                    }
                    catch (System.Runtime.Serialization.SerializationException e)
                    {
                        UnityEngine.Debug.LogError("InitlizeForGameStartForConfigureData Failed to serialize. Reason: " + e.Message);
                        // The error is rethrown after logging; the finally block still closes the
                        // file, and the stored sequence stays unchanged.
                        throw;
                    }
                    finally
                    {
                        f.Close();
                    }

                    // The sequence is recorded only after the snapshot has been written and closed
                    // without error.
                    configDataSerializedSeq = downloadSeq;
                    UpdateconfigDataSerializedSeq(configDataSerializedSeq);
                }
                else
                {
                    //每次启动游戏读取ConfigDataLoader序列化文件的时候，如果版本一直，直接读取序列化后的ConfigDataLoader对象，该对象已经包含了配表数据，所以无需二次加载
                    System.IO.FileStream f = new System.IO.FileStream(configDataSerializedFilePath, System.IO.FileMode.Open);
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    try
                    {
                        // A snapshot whose sequence matches already holds the parsed tables, so no
                        // CSV parsing is needed here.
                        configLoader = (ConfigDataLoader.ClientConfigDataLoader)formatter.Deserialize(f);
                        LogicData.LogicDataHelper.ConfigDataLoader = configLoader;
                    }
                    catch (System.Runtime.Serialization.SerializationException e)
                    {
                        UnityEngine.Debug.LogError("InitlizeForGameStartForConfigureData Failed to Deserialize. Reason: " + e.Message);
                        // Falls back to parsing the CSV data and stores downloadSeq - 1, e.g. 7
                        // becomes 6, so on the next start the sequences differ and a fresh
                        // snapshot is written.
                        configLoader = new ConfigDataLoader.ClientConfigDataLoader("/DataRoot/ConfigData/");
                        LogicData.LogicDataHelper.ConfigDataLoader = configLoader;
                        UpdateconfigDataSerializedSeq(downloadSeq - 1);
                    }
                    finally
                    {
                        f.Close();
                    }
                }
            }

            UnityEngine.Debug.Log(string.Format("GameClient.InitlizeForGameStart init ClientConfigDataLoader end t={0}",
                System.DateTime.Now));
        }


        /// <summary>
        /// Overwrites the sequence file with the number as decimal text.
        /// </summary>
        private void UpdateconfigDataSerializedSeq(int configDataSerializedSeq)
        {
            string configDataSerializedSeqFilePath = Utils.GetFilePersistentPath("ConfigDataSerializedSeq.txt");
            System.IO.File.WriteAllText(configDataSerializedSeqFilePath, configDataSerializedSeq.ToString());
        }

        /// <summary>
        /// Returns 0 when the file is missing or its text is not an integer, e.g. "abc"; a missing
        /// file therefore matches only a download sequence of 0.
        /// </summary>
        private int GetConfigDataSerializedSeq()
        {
            string configDataSerializedSeqFilePath = Utils.GetFilePersistentPath("ConfigDataSerializedSeq.txt");
            if (!System.IO.File.Exists(configDataSerializedSeqFilePath))
            {
                return 0;
            }

            string strseq = System.IO.File.ReadAllText(configDataSerializedSeqFilePath);
            int iseq = 0;
            if (Int32.TryParse(strseq, out iseq))
            {
                return iseq;
            }
            return 0;
        }

        /// <summary>
        /// Clears for return to login.
        /// </summary>
        public void ClearForReturnToLogin()
        {
            // The player context is disconnected before the connection is closed; both end up
            // null, so HasLogined turns false.
            if (playerContext != null)
            {
                playerContext.Disconnect();
                playerContext = null;
            }

            if (serverConnection != null)
            {
                serverConnection.Close();
                serverConnection = null;
            }
        }

        /// <summary>
        /// Determines whether this instance has logined.
        /// </summary>
        /// <returns><c>true</c> if this instance has logined; otherwise, <c>false</c>.</returns>
        public bool HasLogined()
        {
            // Both objects are set by InitlizeForGameStart and cleared by ClearForReturnToLogin.
            return (playerContext != null && serverConnection != null);
        }

        /// <summary>
        /// Runs when the heartbeat object is destroyed; it shuts down the task, scene and resource
        /// managers, then detaches all three handlers.
        /// </summary>
        private void Destroy()
        {
            taskManager.Destroy();
            sceneManager.Destroy();
            coroutineManager = null;
            resourceManager.Destroy();
            heartBeat.onDestroying -= Destroy;
            heartBeat.onFixedUpdating -= FixedTick;
            heartBeat.onUpdating -= Tick;
            heartBeat = null;
        }

        /// <summary>
        /// Tick this instance.
        /// </summary>
        private void Tick()
        {

            // TimerManager
            Timer.Tick();

            // The connection and player context exist only between InitlizeForGameStart and
            // ClearForReturnToLogin, hence the null checks; timers run before them and the
            // managers after them.
            if (serverConnection != null)
            {
                serverConnection.Tick();
            }

            if (playerContext != null)
            {
                playerContext.Tick();
            }

            resourceManager.Tick();
            sceneManager.Tick();
            taskManager.Tick();
            audioManager.Tick();
        }

        /// <summary>
        /// Attached to FixedUpdate but does nothing.
        /// </summary>
        private void FixedTick()
        {
        }

        private bool LoadClientPreferences()
        {
            // Resources.Load needs a path relative to a Resources folder and without an extension,
            // e.g. "Assets/Resources/Conf/ClientPref.asset" becomes "Conf/ClientPref".
            string configPath = ClientPref.defaultClientPrefPath.Replace("Assets/Resources/", string.Empty);
            configPath = configPath.Substring(0, configPath.LastIndexOf('.'));
            preferences = UnityEngine.Resources.Load(configPath, typeof(ClientPref)) as ClientPref;
            if (preferences == null)
            {
                UnityEngine.Debug.LogError("LoadClientPreferences fail path = " + configPath );
                return false;
            }
            return true;
        }

        private bool LoadProcessData()
        {
            // Null or empty text returns false and leaves the static process data loader unset.
            string processDataText = resourceManager.LoadTextFile(ProcessConfig.processDataPath); 
            if (!string.IsNullOrEmpty(processDataText))
            {
                ClientProcessDataLoader dataLoader = new ClientProcessDataLoader(processDataText);
                BattleSimulater.BattleSimulaterManager.ProcessDataLoader = dataLoader;
                return true;
            }

            return false;
        }
    }
    
}

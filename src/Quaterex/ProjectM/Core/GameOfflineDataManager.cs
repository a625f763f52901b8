/*
 * Holds one GameOfflineData object for the process. It is read from a JSON file in persistent
 * storage the first time Instance is accessed, and written back as indented JSON only when
 * SaveOfflineData is called. If the file text is null or deserializes to null, loading falls back
 * to a new empty object, so GameOfflineData is set once Instance returns.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    public class GameOfflineDataManager
    {
        private const string _offlineDataPath = "/Offline/OfflineData.json";
        private static GameOfflineDataManager _instance;

        public GameOfflineDataManager()
        {
        }

        public static GameOfflineDataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameOfflineDataManager();
                    _instance.LoadOfflineData();
                }
                return _instance;
            }
        }

        public void SaveOfflineData()
        {
            string json = JsonConvert.SerializeObject(GameOfflineData,Formatting.Indented);
            ResourceManager.instance.SaveTextFileInPersistent(_offlineDataPath, json);
        }

        private void LoadOfflineData()
        {
            string json = ResourceManager.instance.LoadTextFileInPersistent(_offlineDataPath);
            if (json != null)
            {
                GameOfflineData = JsonConvert.DeserializeObject<GameOfflineData>(json);
            }

            if (GameOfflineData == null)
            {
                GameOfflineData = new GameOfflineData();
            }
        }

        public GameOfflineData GameOfflineData { get; set; }
    }

    public class GameOfflineData
    {
        public GameOfflineData()
        {
        }

        /// <summary>
        /// Nullable, so it stays null when no id has been set or the JSON lacks it.
        /// </summary>
        public int? NeedUnlockEffectPveInstanceId { get; set; }
    }
}

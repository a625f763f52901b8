using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Loads a set of assets into the given dictionary. It starts itself and finishes on the next tick, so a
    /// caller subscribes to onStop after construction. Assets that do not load are left out of the dictionary.
    /// </summary>
    public class LoadAssetsTask : Task
    {
        private readonly HashSet<string> _assetPaths;

        public Dictionary<string, UnityEngine.Object> loadedAssets { get; private set; }

        public LoadAssetsTask(string name, HashSet<string> assetPaths, Dictionary<string, UnityEngine.Object> loadedAssets)
            : base(name, 0)
        {
            _assetPaths = assetPaths;
            this.loadedAssets = loadedAssets;
            Start();
        }

        protected override bool OnTick()
        {
            foreach (string path in _assetPaths)
            {
                UnityEngine.Object asset = ResourceManager.instance.LoadAssetNow(path);
                if (asset != null)
                {
                    loadedAssets[path] = asset;
                }
            }
            return false;
        }
    }
}

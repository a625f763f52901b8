using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// A screen task. Each start, resume and UpdateDynamicDataAndView runs one load cycle with input blocked:
    /// the layers created in StartLoadLayerRes (on start), the data cache (the first time and when
    /// IsNeedUpdateDynamicDataCache), then the sprites' atlases (the first time and when IsNeedReloadDynamicRes).
    /// When all are in, PreOnLoadResComplete and OnLoadResComplete run once for that cycle. Pause takes _uiLayer
    /// off the stack; Stop destroys it.
    /// </summary>
    public class UITaskBase : Task
    {
        protected QuaterexScreenLayer _uiLayer;
        protected UIControllerBase _uiCtrl;
        protected bool _blockUIInput = true;
        protected Dictionary<string, SpriteInfo> _spriteDict = new Dictionary<string, SpriteInfo>();
        protected string _storedUpdateViewParam = string.Empty;
        protected bool _isDynamicResLoaded;

        private List<QuaterexScreenLayer> _layers = new List<QuaterexScreenLayer>();
        private bool _isDynamicDataCached;
        private bool _loadResCompleted = true;
        private LoadAssetsTask _dynamicResTask;

        public UITaskBase(string name)
            : base(name, 0)
        {
        }

        protected override bool OnStart()
        {
            StartLoadRes(true);
            return true;
        }

        protected override bool OnResume()
        {
            StartLoadRes(false);
            return true;
        }

        protected override void OnPause()
        {
            BlockUIInput();
            SceneManager.instance.RemoveFromStack(_uiLayer);
        }

        protected override void OnStop()
        {
            BlockUIInput();
            ClearDynamicRes();
            SceneManager.instance.DestroyLayer(_uiLayer);
        }

        protected virtual void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
        }

        protected virtual void OnLoadResComplete()
        {
        }

        protected virtual void PreOnLoadResComplete()
        {
        }

        protected virtual bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected virtual bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected virtual void UpdateDynamicDataCacheImpl()
        {
        }

        protected virtual void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
        }

        protected virtual void UpdateDynamicDataToViewImpl(string param = "")
        {
        }

        /// <summary>
        /// Forgets the sprites, so the next cycle collects and loads them again.
        /// </summary>
        protected virtual void ClearDynamicRes()
        {
            _spriteDict.Clear();
            _isDynamicResLoaded = false;
        }

        protected virtual void OnUserGuideEnd()
        {
        }

        /// <summary>
        /// The main-screen button: ends this screen.
        /// </summary>
        protected virtual void OnUIMainUIButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            OnUserGuideEnd();
            Stop();
            UITaskManager.Instance.StartUITask<Quaterex.ProjectM.Tasks.MainSceneUITask>("MainSceneUITask");
        }

        protected virtual void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (eventName == ScreenLayerEvent.LoadFailed)
            {
                Debug.LogError("UITaskBase: layer " + layerName + " of " + name + " failed to load");
            }
            TryCompleteLoadRes();
        }

        /// <summary>
        /// True once per load cycle, when the task runs and its layers and sprites have all loaded.
        /// </summary>
        protected bool CheckLoadResComplete()
        {
            if (_loadResCompleted || !_isDynamicResLoaded || state != TaskState.Running)
            {
                return false;
            }
            foreach (QuaterexScreenLayer layer in _layers)
            {
                if (layer == null || !layer.isLoaded)
                {
                    return false;
                }
            }
            _loadResCompleted = true;
            return true;
        }

        protected void UpdateDynamicDataToView(string param = "")
        {
            _storedUpdateViewParam = param;
            UpdateDynamicDataToViewImpl(param);
        }

        /// <summary>
        /// Refreshes the data cache and sprites as needed, then the view, through OnLoadResComplete.
        /// </summary>
        protected void UpdateDynamicDataAndView()
        {
            if (state == TaskState.Running)
            {
                StartLoadRes(false);
            }
        }

        /// <summary>
        /// The first T at or under the object, inactive ones too; null when none.
        /// </summary>
        protected T GetController<T>(GameObject go) where T : Component
        {
            return go.GetComponentInChildren<T>(true);
        }

        protected void BlockUIInput()
        {
            _blockUIInput = true;
        }

        protected void UnblockUIInput()
        {
            _blockUIInput = false;
        }

        /// <summary>
        /// Runs the action after the given number of client ticks, unless the task has stopped by then.
        /// </summary>
        protected void ExecAfterTicks(Action action, int ticks)
        {
            Timer.AfterTicks(ticks, () =>
            {
                if (state != TaskState.Stopped)
                {
                    action();
                }
            });
        }

        private void StartLoadRes(bool loadLayers)
        {
            BlockUIInput();
            _loadResCompleted = false;
            if (loadLayers)
            {
                List<QuaterexScreenLayer> layers = new List<QuaterexScreenLayer>();
                SceneManager.instance.layerRecorder = layers;
                try
                {
                    StartLoadLayerRes(OnLayerLoadFinished);
                }
                finally
                {
                    SceneManager.instance.layerRecorder = null;
                }
                _layers = layers;
            }
            if (!_isDynamicDataCached || IsNeedUpdateDynamicDataCache())
            {
                UpdateDynamicDataCacheImpl();
                _isDynamicDataCached = true;
            }
            if (!_isDynamicResLoaded || IsNeedReloadDynamicRes())
            {
                StartLoadDynamicRes();
            }
            else
            {
                TryCompleteLoadRes();
            }
        }

        private void StartLoadDynamicRes()
        {
            _isDynamicResLoaded = false;
            // Each collection starts empty: screens add their sprites without looking (PveInstanceLevelsTask).
            _spriteDict.Clear();
            CollectAllSpriteForLoadDynamicRes(_spriteDict);
            HashSet<string> paths = new HashSet<string>();
            foreach (SpriteInfo info in _spriteDict.Values)
            {
                if (info.atlas == null && !string.IsNullOrEmpty(info.atlasPath))
                {
                    paths.Add(info.atlasPath);
                }
            }
            _dynamicResTask = new LoadAssetsTask("LoadAssetsTask@" + name, paths, new Dictionary<string, UnityEngine.Object>());
            _dynamicResTask.onStop += OnDynamicResLoaded;
        }

        private void OnDynamicResLoaded(Task task)
        {
            if (task != _dynamicResTask)
            {
                return;
            }
            _dynamicResTask = null;
            Dictionary<string, UnityEngine.Object> loadedAssets = ((LoadAssetsTask)task).loadedAssets;
            foreach (SpriteInfo info in _spriteDict.Values)
            {
                UnityEngine.Object asset;
                if (info.atlas == null && info.atlasPath != null && loadedAssets.TryGetValue(info.atlasPath, out asset) && asset is GameObject)
                {
                    info.atlas = ((GameObject)asset).GetComponent<UIAtlas>();
                }
            }
            _isDynamicResLoaded = true;
            TryCompleteLoadRes();
        }

        private void TryCompleteLoadRes()
        {
            if (CheckLoadResComplete())
            {
                PreOnLoadResComplete();
                OnLoadResComplete();
            }
        }
    }
}

using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Screen tasks by name, one per name, and the loading screen.
    /// </summary>
    public partial class UITaskManager
    {
        private static UITaskManager _instance;

        public static UITaskManager Instance
        {
            get
            {
                return _instance ?? (_instance = new UITaskManager());
            }
        }

        private readonly Dictionary<string, Task> _tasks = new Dictionary<string, Task>();

        /// <summary>
        /// A task of that name that has not stopped gets onSetup and, when paused, is resumed. Otherwise a new
        /// task is made, given onSetup and started. Returns the task. Starting the login ends every other screen
        /// task first: the session they show is over.
        /// </summary>
        public T StartUITask<T>(string name, Action<T> onSetup = null) where T : Task, new()
        {
            if (typeof(T) == typeof(Quaterex.ProjectM.Tasks.LoginTask))
            {
                foreach (Task other in new List<Task>(_tasks.Values))
                {
                    if (!(other is T))
                    {
                        other.Stop();
                    }
                }
            }
            Task existing;
            if (_tasks.TryGetValue(name, out existing) && existing.state != TaskState.Stopped && existing is T)
            {
                T task = (T)existing;
                if (onSetup != null)
                {
                    onSetup(task);
                }
                task.Resume();
                return task;
            }
            T newTask = new T();
            if (onSetup != null)
            {
                onSetup(newTask);
            }
            _tasks[name] = newTask;
            newTask.onStop += task => Forget(name, task);
            if (!newTask.Start())
            {
                Forget(name, newTask);
            }
            return newTask;
        }

        public void PauseUITask(string name)
        {
            Task task = GetUITask(name);
            if (task != null)
            {
                task.Pause();
            }
        }

        /// <summary>
        /// Null when no task of that name is running or paused.
        /// </summary>
        public Task GetUITask(string name)
        {
            Task task;
            _tasks.TryGetValue(name, out task);
            return task;
        }

        private void Forget(string name, Task task)
        {
            Task current;
            if (_tasks.TryGetValue(name, out current) && current == task)
            {
                _tasks.Remove(name);
            }
        }

        private const string LoadingLayerName = "LoadingUI";
        private QuaterexScreenLayer _loadingLayer;
        private bool _loadingShown;

        /// <summary>
        /// Puts the loading screen on top of the stack (restarting its animation) or takes it away.
        /// </summary>
        public void ShowLoading(bool show)
        {
            _loadingShown = show;
            if (!show)
            {
                SceneManager.instance.RemoveFromStack(_loadingLayer);
                return;
            }
            if (_loadingLayer == null)
            {
                _loadingLayer = SceneManager.instance.FindOrCreateLayer(LoadingLayerName, ScreenLayerType.UI, ResourcePathHelper.GetResPath(LoadingLayerName));
                _loadingLayer.isAlwaysOnTopOfStack = true;
                _loadingLayer.events += OnLoadingLayerEvent;
            }
            else if (_loadingLayer.isLoaded)
            {
                PushLoadingLayer();
            }
        }

        private void OnLoadingLayerEvent(string layerName, string eventName, string param)
        {
            if (eventName == ScreenLayerEvent.LoadOk && _loadingShown)
            {
                PushLoadingLayer();
            }
        }

        private void PushLoadingLayer()
        {
            SceneManager.instance.PushStack(_loadingLayer);
            foreach (LoadingUIController ctrl in _loadingLayer.GetComponentsInChildren<LoadingUIController>(true))
            {
                ctrl.Reset();
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Keeps the screen layers by name and the screen stack. The stack gives each pushed layer its depth and
    /// camera depth (bottom 0) and marks the layers under an opaque full-screen layer as covered; layers that
    /// are always on top stay above the others.
    /// </summary>
    public class SceneManager
    {
        private static SceneManager _instance;

        public static SceneManager instance
        {
            get
            {
                return _instance ?? (_instance = new SceneManager());
            }
        }

        private readonly Dictionary<string, QuaterexScreenLayer> _layers = new Dictionary<string, QuaterexScreenLayer>();
        private readonly List<QuaterexScreenLayer> _stack = new List<QuaterexScreenLayer>();
        private readonly List<QuaterexScreenLayer> _pendingReloads = new List<QuaterexScreenLayer>();

        /// <summary>
        /// While not null, every layer found or created is added here (UITaskBase learns its layers so).
        /// </summary>
        internal List<QuaterexScreenLayer> layerRecorder;

        /// <summary>
        /// A new layer loads its prefabs and raises LoadOk when done. A loaded layer of that name is reused and
        /// raises LoadOk again on the next tick, after the caller has subscribed.
        /// </summary>
        public QuaterexScreenLayer FindOrCreateLayer(string name, ScreenLayerType type, params string[] paths)
        {
            QuaterexScreenLayer layer;
            if (_layers.TryGetValue(name, out layer) && layer != null)
            {
                if (layer.isLoaded && !_pendingReloads.Contains(layer))
                {
                    _pendingReloads.Add(layer);
                }
            }
            else
            {
                GameObject go = new GameObject(name);
                Object.DontDestroyOnLoad(go);
                if (type == ScreenLayerType.Scene)
                {
                    layer = go.AddComponent<QuaterexSceneLayer>();
                }
                else
                {
                    layer = go.AddComponent<QuaterexUILayer>();
                }
                _layers[name] = layer;
                layer.LoadGameObjects(paths);
            }
            if (layerRecorder != null)
            {
                layerRecorder.Add(layer);
            }
            return layer;
        }

        /// <summary>
        /// A layer already in the stack keeps its place.
        /// </summary>
        public void PushStack(QuaterexScreenLayer layer)
        {
            if (layer == null || _stack.Contains(layer))
            {
                return;
            }
            int index = _stack.Count;
            if (!layer.isAlwaysOnTopOfStack)
            {
                while (index > 0 && _stack[index - 1].isAlwaysOnTopOfStack)
                {
                    index--;
                }
            }
            _stack.Insert(index, layer);
            layer.inputEnable = false;
            layer.inputEnableNextTick = 2;
            UpdateStack();
            layer.NotifyPushScreenStack();
        }

        public void RemoveFromStack(QuaterexScreenLayer layer)
        {
            if (layer == null || !_stack.Remove(layer))
            {
                return;
            }
            layer.inputEnableNextTick = 0;
            layer.inputEnable = false;
            layer.depth = -1;
            layer.cameraDepth = -1;
            layer.covered = false;
            UpdateStack();
            layer.NotifyPopScreenStack();
        }

        /// <summary>
        /// The layer's place from the bottom of the stack, -1 when it is not there.
        /// </summary>
        public int GetDepthInStack(QuaterexScreenLayer layer)
        {
            return _stack.IndexOf(layer);
        }

        public void DestroyLayer(QuaterexScreenLayer layer)
        {
            if (layer == null)
            {
                return;
            }
            RemoveFromStack(layer);
            _pendingReloads.Remove(layer);
            QuaterexScreenLayer cached;
            if (_layers.TryGetValue(layer.name, out cached) && cached == layer)
            {
                _layers.Remove(layer.name);
            }
            layer.Destroy();
        }

        public void DestroyLayer(string name)
        {
            QuaterexScreenLayer layer;
            if (_layers.TryGetValue(name, out layer))
            {
                DestroyLayer(layer);
            }
        }

        public void Tick()
        {
            QuaterexScreenLayer[] reloads = _pendingReloads.ToArray();
            _pendingReloads.Clear();
            foreach (QuaterexScreenLayer layer in reloads)
            {
                if (layer != null)
                {
                    layer.Reload();
                }
            }
        }

        public void Destroy()
        {
            foreach (QuaterexScreenLayer layer in new List<QuaterexScreenLayer>(_layers.Values))
            {
                DestroyLayer(layer);
            }
        }

        private void UpdateStack()
        {
            bool covered = false;
            for (int i = _stack.Count - 1; i >= 0; i--)
            {
                QuaterexScreenLayer layer = _stack[i];
                layer.depth = i;
                layer.cameraDepth = i;
                layer.covered = covered;
                covered = covered || (layer.opaque && layer.fullScreen);
            }
        }
    }
}

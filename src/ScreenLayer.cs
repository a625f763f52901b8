/*
 * Base component for a screen layer that loads prefabs, hangs their copies under an inactive mount
 * point and reports progress as string events. Setting depth or covered marks the layer dirty, and
 * the next Update shows the mount point only while depth is at least 0 and the layer is uncovered.
 * cameraDepth drives the layer camera's depth and clear flags. Loading fills the shared assetPaths
 * set and loadedAssets map. The stop handler then instantiates the loaded prefabs, finds the
 * cameras and raises LoadOk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;

public static class ScreenLayerEvent
{
  /// <summary>
  /// These are the event names passed as the second argument of the events delegate; the layer name
  /// comes first.
  /// </summary>
  public static string LoadOk = "LoadOK";
  public static string LoadFailed = "LoadFailed";
  //* 预留
  public static string PreUnload = "PreUnload";
  //* 进入 ScreenStack
  public static string PushScreenStack = "PushScreenStack";
  //* 退出 ScreenStack
  public static string PopScreenStack = "PopScreenStack";
  //* Layer 可见状态发生变化
  public static string VisibleChange = "VisibleChange";
}

public abstract class QuaterexScreenLayer : MonoBehaviour
{

  public int RefrenceCount = 0;
  
  public event ScreenLayerDelegate events;

  /// <summary>
  /// Returns the GameObject's name, which is the sender name in every event this class raises.
  /// </summary>
  public string name
  {
    get
    {
      return gameObject.name;
    }
  }

  public GameObject layerGameObject
  {
    get
    {
      return gameObject;
    }
  }

  public bool isUserGuide { get; set; }

  public Camera layerCamera { get; protected set; }
  public UICamera uiCamera { get; protected set; }

  public abstract ScreenLayerType layerType
  {
    get;
  }

  public abstract Rect inputRange
  {
    get;
    set;
  }

  public bool opaque { get; protected set; }
  public bool fullScreen { get; protected set; }

  HashSet<string> _assetPaths = new HashSet<string>();
  /// <summary>
  /// Handed to the load task together with assetPaths; when loading stops, the two counts are
  /// compared.
  /// </summary>
  Dictionary<string, UnityEngine.Object> _loadedAssets = new Dictionary<string, UnityEngine.Object>();
  HashSet<string> _failedAssetPaths = new HashSet<string>();

  private Transform mountTrans;

  void Awake()
  {
    // 在这里先这样临时处理
    // The mount point is the layer's camera object, as in an NGUI layer (root, camera, panels): what the
    // layer loads hangs under its Camera and UICamera.
    mountTrans = (new GameObject("MountPoint", typeof(Camera), typeof(UICamera))).transform;
    mountTrans.parent = this.transform;
    mountTrans.localPosition = Vector3.zero;
    mountTrans.localScale = Vector3.one;
    mountTrans.localRotation = Quaternion.identity;
    // The mount point starts inactive; Update or UpdateCameraDepth turns it on once the layer is
    // visible.
    mountTrans.gameObject.SetActive(false);
    isLoaded = false;
  }

  void Update()
  {
    if (activeDirty)
    {
      // This is the same rule as visible, and the check runs only after depth or covered changed.
      bool worthToActive = (this.depth >= 0 && !this.covered);
      if (worthToActive != mountTrans.gameObject.activeSelf)
      {
        mountTrans.gameObject.SetActive(worthToActive);
      }
      activeDirty = false;
    }

    if (inputEnableNextTick != 0)
    {
      // Example: setting inputEnableNextTick to 2 turns input on in the second Update after that.
      // A value of 0 means no enable is pending.
      inputEnableNextTick--;
      if (inputEnableNextTick == 0)
      {
        inputEnable = true;
      }
    }
  }

  private void UpdateCameraDepth()
  {
    if (layerCamera != null)
    {
      // A negative depth leaves the camera untouched.
      if (_cameraDepth < 0)
      {
        Debug.Log("Set layer " + this.name + "'s camera depth to " + _cameraDepth + ", and disactive its mount point.");
        return;
      }

      if (_cameraDepth == 0)
      {
        layerCamera.depth = _cameraDepth;
        if (!mountTrans.gameObject.activeSelf && this.visible)
        {
          mountTrans.gameObject.SetActive(true);
        }
        Debug.Log("Set layer " + this.name + "'s camera depth to " + _cameraDepth + ", set clear flag to SolidColor and Depth");
        // Depth 0 is the bottom layer and clears to black. Any higher depth clears only depth, so
        // layers below stay visible.
        layerCamera.clearFlags = CameraClearFlags.SolidColor;
        layerCamera.backgroundColor = Color.black;
      }
      else
      {
        layerCamera.depth = _cameraDepth;
        if (!mountTrans.gameObject.activeSelf && this.visible)
        {
          mountTrans.gameObject.SetActive(true);
        }
        Debug.Log("Set layer " + this.name + "'s camera depth to " + _cameraDepth + ", set clear flag to only Depth");
        layerCamera.clearFlags = CameraClearFlags.Depth;
      }
    }
    else
    {
      Debug.Log("Update Camera depth, but cannot find camera at layer " + this.name);
    }
  }

  public void Destroy()
  {
    UnityEngine.Object.Destroy(gameObject);
    Debug.Log("Layer " + this.name + " destroied.");
  }

  private List<string> loadGameObjectPathList;

  public bool LoadGameObjects(string[] pathList)
  {
    if (pathList == null || pathList.Length == 0)
    {
      Debug.LogError("Cannot load asset from invalid path");
      return false;
    }
    loadGameObjectPathList = new List<string>();
    // Empty paths are skipped. A repeated path collapses in the set but stays twice in the list,
    // so it is instantiated twice.
    assetPaths.Clear();
    foreach (string path in pathList)
    {
      if(!string.IsNullOrEmpty(path))
      {
        loadGameObjectPathList.Add(path);
        assetPaths.Add(path);
      }
    }
    if (assetPaths.Count == 0)
    {
      Debug.LogError("Cannot find any valid path in pathList.");
      return false;
    }

    // Leftover entries are only logged and stay in the map.
    if (_loadedAssets.Count != 0)
    {
      Debug.LogError("Unhandle situation in LoadGameObjects");
    }
    var task = new LoadAssetsTask("LoadAssetsTask@" + this.name, this.assetPaths, this._loadedAssets);
    // The handler unsubscribes itself when it runs, so each task calls it at most once.
    task.onStop += OnLoadAssetsTaskStopped;
    return true;
  }

  protected void OnLoadAssetsTaskStopped(Task task_)
  {
    var task = task_ as LoadAssetsTask;
    if (task == null)
    {
      Debug.LogError("Invalid load assets task.");
      return;
    }
    task.onStop -= OnLoadAssetsTaskStopped;

    // A count mismatch raises LoadFailed, but processing goes on. With 3 paths and 2 loaded, both
    // events fire, LoadFailed first.
    if (this.assetPaths.Count != this.loadedAssets.Count)
    {
      Debug.LogError(string.Format("Load assets for layer {0} error.", this.name));
      if (this.events != null)
      {
        this.events(this.name, ScreenLayerEvent.LoadFailed, null);
      }
    }

    foreach (string path in loadGameObjectPathList)
    {
      UnityEngine.Object asset = null;
      if (this.loadedAssets.TryGetValue(path, out asset))
      {
        GameObject originalGo = asset as GameObject;

        if(originalGo != null)
        {
          GameObject newGo = UnityEngine.Object.Instantiate(originalGo) as GameObject;
          // Copies of loaded prefabs go under the mount point. Missing paths are skipped, and
          // assets that are not GameObjects are logged.
          this.AddGameObject(newGo);
        }
        else
        {
          Debug.LogError("OnLoadAssetsTaskStopped asset not loaded " + path);
        }

      }


    }
    Camera[] cameras = gameObject.GetComponentsInChildren<Camera>(true);
    if (cameras != null && cameras.Length > 0)
    {
      // The first Camera and the first UICamera found, inactive ones included, become the layer's
      // cameras.
      layerCamera = cameras[0];

    }
    else
    {
      Debug.LogWarning("Can't find camera in layer.");
    }

    UICamera[] uiCameras = gameObject.GetComponentsInChildren<UICamera>(true);
    if (uiCameras != null && uiCameras.Length > 0)
    {
      uiCamera = uiCameras[0];
    }

    Debug.Log("Loaded layer "+ this.name + ", camera : " + this.layerCamera);
    UpdateCameraDepth();

    if (this.events != null)
    {
      // isLoaded turns true only when a listener exists, just before LoadOk is raised.
      this.isLoaded = true;
      this.events(this.name, ScreenLayerEvent.LoadOk, null);
    }
  }


  public bool unloaded
  {
    get { return false; }
    protected set { }
  }

  public void Unload()
  {
    // Resets only the layout flags; loaded assets and child objects stay.
    opaque = false;
    fullScreen = false;
  }

  public void Reload()
  {
    // Raises LoadOk again without touching any assets, and again only when someone listens.
    if (this.events != null)
    {
      this.isLoaded = true;
      this.events(this.name, ScreenLayerEvent.LoadOk, null);
    }
  }

  public HashSet<string> assetPaths
  {
    get
    {
      return _assetPaths;
    }
  }

  public Dictionary<string, UnityEngine.Object> loadedAssets
  {
    get
    {
      return _loadedAssets;
    }
  }

  public HashSet<string> failedAssetPaths
  {
    get
    {
      return _failedAssetPaths;
    }
  }

  public void AddGameObject(GameObject go)
  {
    if (go == null)
    {
      return;
    }

    // Setting the parent keeps world position, so the local values are saved and restored to keep
    // the object's own layout under the mount point.
    var pos = go.transform.localPosition;
    var scl = go.transform.localScale;
    var rot = go.transform.localRotation;
    go.transform.parent = this.mountTrans;
    go.transform.localPosition = pos;
    go.transform.localScale = scl;
    go.transform.localRotation = rot;

    // The last added object that has a QuaterexLayoutDesc decides opaque and fullScreen. Objects
    // without one leave the previous values.
    QuaterexLayoutDesc layoutDesc = go.GetComponent<QuaterexLayoutDesc>();
    if (layoutDesc != null)
    {
      opaque = layoutDesc.opaque;
      fullScreen = layoutDesc.fullScreen;
    }
  }

  public void AddGameObjects(GameObject[] goList)
  {
    if (goList == null)
    {
      return;
    }

    foreach (var go in goList)
    {
      AddGameObject(go);
    }

  }

  internal void NotifyPushScreenStack()
  {
    if (this.events != null)
    {
      this.events(this.name, ScreenLayerEvent.PushScreenStack, null);
    }
  }

  internal void NotifyPopScreenStack()
  {
  }

  private int _depth = -1;
  private int _lastDepth = -1;
  public int depth
  {
    get
    {
      return _depth;
    }
    set
    {
      if (_depth == value)
      {
        return;
      }
      // Assigning the same value returns early, so lastDepth always holds the previous distinct
      // depth.
      lastDepth = _depth;
      _depth = value;
      activeDirty = true;
    }
  }
  public int lastDepth
  {
    get
    {
      return _lastDepth;
    }
    protected set
    {
      _lastDepth = value;
    }
  }

  private bool _covered = false;
  public bool covered
  {
    get
    {
      return _covered;
    }
    set
    {
      if (_covered == value)
      {
        return;
      }
      _covered = value;
      activeDirty = true;
    }
  }

  public int inputEnableNextTick = 0;

  public bool inputEnable
  {
    get
    {
      // Reads false when there is no UICamera, and setting it then does nothing.
      return uiCamera != null && uiCamera.enabled;
    }
    set
    {
      if (uiCamera != null && uiCamera.enabled != value)
      {
        uiCamera.enabled = value;
      }
    }
  }

  private bool activeDirty = false;

  private int _cameraDepth = -1;
  public int cameraDepth
  {
    get
    {
      return _cameraDepth;
    }
    set
    {
      // Unlike depth, a change here applies to the camera right away instead of waiting for
      // Update.
      if (_cameraDepth == value)
      {
        return;
      }
      _cameraDepth = value;
      UpdateCameraDepth();
    }
  }

  public bool visible
  {
    get
    {
      return this.depth >= 0 && !this.covered;
    }
  }

  public bool isLoaded { get; private set; }

  //* 总会出现在所有弹出界面堆栈的最上方，例如新手引导
  public bool isAlwaysOnTopOfStack { get; set; }
}

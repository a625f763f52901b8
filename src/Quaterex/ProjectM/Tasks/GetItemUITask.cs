/*
 * Shows a reward popup that lists either dropped items as icons or a single text message, and
 * closes itself on a confirm or background click. A caller picks the mode with one of the
 * SetupForStart overloads before starting the task. The chosen mode decides whether item atlases
 * are collected for loading and which controller initializer fills the view. After resources load,
 * the controller is found once, the layer is pushed onto the scene stack, the view is filled and
 * input is unblocked. Filling the view or clicking may launch a new-player guide, whose closing
 * action waits in eventOnUserGuideEnd until a click, pause or stop consumes or discards it.
 */
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Quaterex.ProjectM.Tasks
{
    class GetItemUITask : UITaskBase
    {
        public GetItemUITask()
            : base(typeof(GetItemUITask).Name)
        {

        }

        /// <summary>
        /// Icon mode: the list is read both when collecting atlases and when filling the view, so
        /// it must be non-null by then. The callback runs at most once, on the first confirm or
        /// background click.
        /// </summary>
        public void SetupForStart(List<ProDropItemInfo> itemList, Action onConfirmButtonClickAction = null)
        {
            _itemList = itemList;
            _onConfirmButtonClickAction = onConfirmButtonClickAction;
            _mode = "IconMode";
        }
        /// <summary>
        /// Message mode: no atlases are collected and the controller shows only the given text.
        /// </summary>
        public void SetupForStart(string msg, Action onConfirmButtonClickAction = null)
        {
            _itemMsg = msg;
            _onConfirmButtonClickAction = onConfirmButtonClickAction;
            _mode = "MsgMode";
        }

        protected override bool OnStart()
        {
            Debug.Log("GetItemUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("GetItemUITask::OnStop");
            // Drops any queued guide-closing action so it cannot fire after the task has stopped.
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("GetItemUITask::OnResume");

            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("GetItemUITask::OnPause");
            // As in OnStop, pausing discards the queued guide-closing action.
            eventOnUserGuideEnd = null;
            base.OnPause();
        }
        protected override void OnLoadResComplete()
        {
            Debug.Log("GetItemUITask::OnLoadResComplete");
            if (_getItemUiCtrl == null)
            {
                // Passing true also finds inactive children. The first controller found is stored
                // in _uiCtrl, so this lookup and the event subscriptions happen only once per task
                // instance.
                GetItemUIController[] controllers = _uiLayer.GetComponentsInChildren<GetItemUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("GetItemUIController can not find");
                }
                _getItemUiCtrl = controllers[0];
                _getItemUiCtrl.EventOnConfirmButtonClick += OnConfirmButtonClick;
                _getItemUiCtrl.EventOnBackgroundClick += OnBackGroundClick;
            }
            // GetDepthInStack returns -1 when the layer is absent, so a resumed task does not push
            // its layer a second time.
            if (SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
            {
                SceneManager.instance.PushStack(_uiLayer);
            }
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager manager = SceneManager.instance;
            _uiLayer = manager.FindOrCreateLayer("GetItemUI", ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("GetItemUI") });
            // The delegate subscribed here is the parameter, which hides the OnLayerLoadFinished
            // override of the same name.
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("GetItemUITask::OnLayerLoadFinished");
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        /*************  资源加载逻辑 *******************/
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if (_mode == "IconMode")
            {
                foreach (ProDropItemInfo item in _itemList)
                {
                    string itemAtlasName = null;
                    string itemName = null;
                    bool isFragment = false;

                    // Items whose details cannot be resolved, or that have no atlas name, are
                    // skipped. The key check keeps one SpriteInfo per atlas even when several
                    // items share it.
                    if (PlayerContext.GetDetailFromDropItemInfo(item, out itemAtlasName, out itemName, ref isFragment))
                    {
                        if (String.IsNullOrEmpty(itemAtlasName)) continue;

                        if (!spriteDict.ContainsKey(itemAtlasName))
                        {
                            SpriteInfo info = new SpriteInfo(itemAtlasName);
                            spriteDict.Add(itemAtlasName, info);
                        }
                    }
                }
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // A _mode matching neither case, such as null when no overload ran, fills nothing, and
            // only the effect below is applied.
            switch (_mode)
            {
                case "IconMode":
                    _getItemUiCtrl.InitWithList(_itemList, _spriteDict);
                    break;
                case "MsgMode":
                    _getItemUiCtrl.InitWithItemMsg(_itemMsg);
                    break;

            }

            _getItemUiCtrl.SetGetItemUIEffect();

            //打开获得物界面后 开启新手引导
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(GetItemUITask).Name));
            // The guide for this task's location launches here only when it is flagged to start on
            // UI loading. It blocks this task's input while shown and unblocks it afterwards. The
            // action that pauses UserGuideUITask is queued until the next OnUserGuideEnd.
            if (userGuideData != null && userGuideData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, ()=>{ this.BlockUIInput(); }, ()=>{ this.UnblockUIInput(); });
                //延迟关闭新手引导（pause）
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        private void OnConfirmButtonClick()
        {
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The guide hook runs before Pause. The callback is cleared after use, so a second
            // click does not call it again.
            OnUserGuideEnd();
            Pause();
            if (_onConfirmButtonClickAction != null)
            {
                _onConfirmButtonClickAction();
                _onConfirmButtonClickAction = null;
            }
        }
        
        /// <summary>
        /// Behaves the same as a confirm click, including the one-shot callback.
        /// </summary>
        private void OnBackGroundClick()
        {
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            Pause();
            if (_onConfirmButtonClickAction != null)
            {
                _onConfirmButtonClickAction();
                _onConfirmButtonClickAction = null;
            }
        }

        private event Action eventOnUserGuideEnd;

        //当点击界面后，触发新手引导
        protected override void OnUserGuideEnd()
        {
            // Queued actions run once and the event is then cleared, so a guide launched below
            // only queues its own pause for the following call. Example: a loading-triggered guide
            // queues a pause. The first click runs that pause, then launches a click-triggered
            // guide if one is configured, which queues another.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(GetItemUITask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, ()=>{ this.BlockUIInput(); }, ()=>{ this.UnblockUIInput(); });
                //延迟关闭新手引导（pause）
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Typed view of the base _uiCtrl. The as cast yields null if the stored controller is of
        /// another type.
        /// </summary>
        protected GetItemUIController _getItemUiCtrl
        {
            get { return _uiCtrl as GetItemUIController; }
            set { _uiCtrl = value; }
        }

        List<ProDropItemInfo> _itemList;
        string _itemMsg;
        string _mode;
        Action _onConfirmButtonClickAction;
    }
}

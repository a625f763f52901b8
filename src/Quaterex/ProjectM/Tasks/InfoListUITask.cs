/*
 * Shows a list of text lines on a pushed UI layer. SetupForStart copies the strings, and
 * OnLayerLoadFinished ends its subscription on the layer's LoadOk event. Once all loading is done,
 * OnLoadResComplete binds the close button and hands the copied list to the controller. Pressing
 * close plays a sound and pauses the task.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    public class InfoListUITask : UITaskBase
    {
        /// <summary>
        /// The task's own copy of the lines, so later changes to the caller's list do not change
        /// what is shown.
        /// </summary>
        private List<string> _infoList = new List<string>();

        public InfoListUITask()
            : base(typeof(InfoListUITask).Name)
        {
        }

        #region implement of UITaskBase

        /// <summary>
        /// Clears first, so a second setup replaces the lines instead of appending to them; a null
        /// list makes AddRange throw ArgumentNullException.
        /// </summary>
        public void SetupForStart(List<string> infoList)
        {
            _infoList.Clear();
            _infoList.AddRange(infoList);
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;

            _uiLayer = sceneManager.FindOrCreateLayer("InfoListUIPrefab", 
                ScreenLayerType.UI, ResourcePathHelper.GetResPath("InfoListUIPrefab"));


            /* 注册到场景加载完成事件  */
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("InfoListUITask::OnLoadResComplete");

            SceneManager sceneManager = SceneManager.instance;
            
            sceneManager.PushStack(_uiLayer);
            
            // The controller is looked up and the close handler added only the first time; later
            // completions reuse the stored controller.
            if (_baseController == null)
            {
				InfoListUIController[] ctrls = _uiLayer.GetComponentsInChildren<InfoListUIController>(true);
				if(ctrls.Length == 0)
				{
					throw new Exception("InfoListUIController can not find");
				}
				_baseController = ctrls[0];
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
            }

            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        /// <summary>
        /// Removes the subscription only on its own layer's LoadOk while the task is not stopped;
        /// CheckLoadResComplete is still asked after every event.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            /* 事件处理 */
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk &&
                state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Sends the whole copied list on each view update.
            _baseController.UpdateInfoItems(_infoList);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        #endregion // end of UITaskBase

        /// <summary>
        /// Ignored unless the task is running with input unblocked; the task is paused here, not
        /// stopped.
        /// </summary>
        public void OnCloseButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            Pause();
        }

        /// <summary>
        /// Typed view of the base _uiCtrl; the getter returns null for any other controller type.
        /// </summary>
        private InfoListUIController _baseController
        {
            get { return _uiCtrl as InfoListUIController; }
            set { _uiCtrl = value; }
        }
    }
}

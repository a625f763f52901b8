/*
 * Shows a read-only preview of a gift's contents. The caller passes the item list through
 * SetupForStart, the atlases for those items are collected for loading, and once the layer is
 * ready the controller is filled with the list and the loaded sprites. The controller is looked up
 * once, and its close button pauses the task. The layer-load handler unsubscribes itself after the
 * first successful load while the task is not stopped.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    public class GiftPreviewUITask : UITaskBase
    {
        public GiftPreviewUITask() : base(typeof(GiftPreviewUITask).Name)
        {
        }
        /// <summary>
        /// Must receive a non-null list before start, because atlas collection and the view update
        /// both enumerate it.
        /// </summary>
        public void SetupForStart(List<ProDropItemInfo> itemList)
        {
            _itemList = itemList;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            Debug.Log("GiftPreviewUITask :: StartLoadLayerRes");
            SceneManager manager = SceneManager.instance;
            _uiLayer = manager.FindOrCreateLayer("GiftPreviewUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("GiftPreviewUI") });
            _uiLayer.events += OnLayerLoadFinished;
        }
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // The result of the detail lookup is not checked here. Any item whose atlas name comes
            // back non-empty adds that atlas once.
            foreach (var item in _itemList)
            {
                //道具
                string itemAtlasName = null;
                string itemName = null;
                bool isFragment = false;

                PlayerContext.GetDetailFromItemIdAndType((ItemType)item.Type, item.Id, out itemAtlasName, out itemName, ref isFragment);

                if (!string.IsNullOrEmpty(itemAtlasName) && !spriteDict.ContainsKey(itemAtlasName))
                {
                    spriteDict.Add(itemAtlasName, new SpriteInfo(itemAtlasName));
                }
            }

        }


        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("GiftPreviewUITask :: OnLayerLoadFinished");

            // Both this layer's name and a LoadOk event are required, so other events leave the
            // subscription in place.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                //Notice  this func only once
                _uiLayer.events -= OnLayerLoadFinished;
            }

            base.OnLayerLoadFinished(layerName, eventName, param);
        }
        protected override void OnLoadResComplete()
        {
            Debug.Log("GiftPreviewUITask :: OnLoadResComplete");
            if (_giftPreviewUIController == null)
            {
                GiftPreviewUIController[] controllers = _uiLayer.GetComponentsInChildren<GiftPreviewUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("GetItemUIController can not find");
                }
                _giftPreviewUIController = controllers[0];
                _giftPreviewUIController.EventOnCloseButtonClik += OnCloseButtonClick;
            }
            // Pushed only when absent from the stack, so resuming does not stack the layer twice.
            if (SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
            {
                SceneManager.instance.PushStack(_uiLayer);
            }
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // The controller's context is cleared before the list and sprites are applied.
            _giftPreviewUIController.ClearContext();
            _giftPreviewUIController.InitWithList(_itemList, _spriteDict);
            _giftPreviewUIController.SetGetItemUIEffect();
        }
        /// <summary>
        /// Plays the cancel sound and pauses; no caller callback is involved.
        /// </summary>
        private void OnCloseButtonClick()
        {
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }

        protected GiftPreviewUIController _giftPreviewUIController
        {
            get { return _uiCtrl as GiftPreviewUIController; }
            set { _uiCtrl = value; }
        }

        List<ProDropItemInfo> _itemList;
    }
}

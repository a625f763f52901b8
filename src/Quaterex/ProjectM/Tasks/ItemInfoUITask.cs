/*
 * Shows details for one configured item, with a button to look up where it drops. One
 * SetupForStart overload takes a ConfItem directly, and another builds one from a drop record. The
 * stored source task name picks a flag for the controller and the screen to reopen after a drop
 * search. Loading collects the item's icon sprite, binds the close and find buttons once, and
 * draws the item with the sprite when one was loaded. The find button starts LookForDropUITask
 * with this task and the source task, plus a callback that restarts the source screen by name.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// This task can show for card/item/equtsia
    /// </summary>
    internal class ItemInfoUITask : UITaskBase
    {
    #region Attribute
        /// <summary>
        /// Every setup overload sets this, and later steps read its Icon and ID without a null
        /// check.
        /// </summary>
        ConfItem _itemInfo;
        ProDropItemInfo _dropItemInfo;
        /// <summary>
        /// Count passed to the controller; without a loaded sprite the view receives 0 instead.
        /// </summary>
        int _itemNum;

        /// <summary>
        /// Null means no source screen. The name decides the last InitWithItemConfig argument and,
        /// after a drop search, which screen is restarted.
        /// </summary>
        private string _srcTask;

	#endregion

    #region ctor

        public ItemInfoUITask()
            : base(typeof(ItemInfoUITask).Name)
        {
        }

    #endregion

    #region Implement of UITaskBase

        /// <summary>
        /// _itemNum is not assigned here, so it keeps whatever value the field already holds.
        /// </summary>
        public void SetupForStart(ConfItem itemInfo, string srcTaskName = null)
        {
            _itemInfo = itemInfo;
             _srcTask = srcTaskName;
        }
        
        public void SetupForStart(ConfItem itemInfo, Int32 Num, string srcTaskName = null)
        {
            _itemInfo = itemInfo;
            _itemNum  = Num;
            _srcTask = srcTaskName;
        }

        /// <summary>
        /// Builds a temporary ConfItem from the drop info, with the drop's ID.
        /// </summary>
        public void SetupForStart (ProDropItemInfo dropItemInfo, Int32 num = 0)
        {
            // _srcTask is not set by this overload, so it keeps its earlier value.
            _dropItemInfo = dropItemInfo;

            String name = null;
            String iconPath = null;
            String detaildes = null;
            Boolean isCard = false;
            PlayerContext.GetDetailFromDropItemInfo(dropItemInfo, out iconPath, out name, out detaildes,  ref isCard);
            
            
			// Only ID, Name, Icon and DetailDesc are filled; every other ConfItem field keeps its
			// default.
			ConfItem config = new ConfItem();
			config.ID = dropItemInfo.Id;
			config.Name = name;
			config.Icon = iconPath;
			config.DetailDesc = detaildes;
			_itemInfo = config;

            _itemNum = num;
		}

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("ItemInfoUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ItemInfoUI"));

            /* 注册到场景加载完成事件  */
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Adds the icon only when there is a path, and UpdateDynamicDataToViewImpl looks it up
        /// under that same key.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if(!String.IsNullOrEmpty(_itemInfo.Icon))
                spriteDict.Add(_itemInfo.Icon,  new SpriteInfo(_itemInfo.Icon));
        }

        protected override void OnLoadResComplete()
        {
            // The log text names CardInfoUITask, not this class.
            Debug.Log("CardInfoUITask::OnLoadResComplete");

            SceneManager sceneManager = SceneManager.instance;
            
            sceneManager.PushStack(_uiLayer);
            

            // The controller is looked up and both handlers added only on the first completion.
            if (_baseController == null)
            {
				ItemInfoUIController[] ctrl = _uiLayer.GetComponentsInChildren<ItemInfoUIController>(true);
				if(ctrl.Length == 0)
				{
					throw new Exception("ItemInfoUIController can not find");
				}
				_baseController = ctrl[0];
                _baseController.EventOnCloseButtonClick += OnCloseButtonClick;
				_baseController.EventOnFindButtonClick += OnFindButtonClick;
            }


            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }



        /// <summary>
        /// With an icon and a loaded sprite, the count and a source flag are passed, and the flag
        /// is true whenever _srcTask is not null. Without a sprite, the item is shown with no
        /// sprite and a count of 0.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            SpriteInfo spriteInfo;
            if(!String.IsNullOrEmpty(_itemInfo.Icon) && _spriteDict.TryGetValue(_itemInfo.Icon, out spriteInfo))
            {
                if(_srcTask == null)
                {
                    _baseController.InitWithItemConfig(_itemInfo, spriteInfo, _itemNum, false);
                }else
                {
                    _baseController.InitWithItemConfig(_itemInfo, spriteInfo, _itemNum, true);
                }
            }else
            {
                _baseController.InitWithItemConfig(_itemInfo, null, 0);
            }
            
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

    #endregion

	#region button event
		/// <summary>
		/// Only blocked input is checked here, not the task state; the task is paused, not stopped.
		/// </summary>
		private void OnCloseButtonClick()
		{
			if (_blockUIInput)
				return;

			PMCommonUtility.PlaySoundWithID("CancelButton");
			Pause();
		}

		/// <summary>
		/// Hands the drop search the source task and this task, so LookForDropUITask can work with
		/// both.
		/// </summary>
		private void OnFindButtonClick()
		{
			Debug.Log("ItemInfoUITask::OnFindButtonClick");
			if (_blockUIInput || state != TaskState.Running)
				return;

			PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            UITaskBase[] srcTasks = new UITaskBase[2];
            // The as cast stores null when the returned task is not a UITaskBase.
            srcTasks[0] = UITaskManager.Instance.GetUITask(_srcTask) as UITaskBase;
            srcTasks[1] = this;

            // Looks in the player's context first and falls back to the lookup for items not held
            // there.
            ClientItemInfo clientItemInfo = GameClient.instance.playerContext.GetItemInfoById(_itemInfo.ID);
            if(clientItemInfo == null)
            {
                clientItemInfo = GameClient.instance.playerContext.GetItemInfoByIdNotInContext(_itemInfo.ID);
            }


            UITaskManager.Instance.StartUITask<LookForDropUITask>(typeof(LookForDropUITask).Name,
            delegate(LookForDropUITask task)
            {
                
                task.SetupForStart(clientItemInfo, srcTasks,
                () =>

                {
                    // A null or unlisted _srcTask goes to default, so no screen is restarted.
                    switch(_srcTask)
                    {
                        case "ItemListUITask":
                        {
                            UITaskManager.Instance.StartUITask<ItemListUITask>(typeof(ItemListUITask).Name);
                            break;
                        }
                        case "CardInfoUITask":
                        {
                            UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name);
                            break;
                        }
                        case "ShopListUITask":
                        {
                            UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name);
                            break;
                        }
                        case "PveInstanceLevelsBoxRewardUITask":
                        {
                            UITaskManager.Instance.StartUITask<PveInstanceLevelsBoxRewardUITask>(typeof(PveInstanceLevelsBoxRewardUITask).Name);
                            break;
                        }
                        default:
                        {
                            break;
                        }
                    }
                    
                });
            });
        }
	#endregion

    #region get/set

        private ItemInfoUIController _baseController
        {
            get { return _uiCtrl as ItemInfoUIController; }
            set { _uiCtrl = value; }
        }

    #endregion
    }
}

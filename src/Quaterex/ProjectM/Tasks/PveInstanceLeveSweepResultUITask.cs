/*
 * Shows the rewards of a multi-run level sweep and, if the player gained levels, follows them with
 * a level-up dialog. SetupForStart must run before the task starts: it copies the per-run drop
 * list and reduces it to the lowest starting level and the highest ending level. Two screen layers
 * load together, and once both report loaded, OnLoadResComplete finds their controllers, wires the
 * confirm buttons and fills the sweep view from the drop list. Confirming either stops the task or
 * swaps to the level-up layer, whose buttons then stop the task or jump to the main scene.
 * Stopping or pausing runs the optional end callback.
 */
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Tasks
{
    public class PveInstanceLeveSweepResultUITask : UITaskBase
    {
        // Self
		protected SweepMsgUIController                   _baseController { get { return _uiCtrl as SweepMsgUIController; } set { _uiCtrl = value; } }

        // Layers
        private QuaterexScreenLayer                          _levelUpDlgLayer;
        private ExpressLevelUpUIController               _levelUpDlgController;

        /// <summary>
        /// Filled only through SetupForStart, and read both for sprite collection and for the view.
        /// </summary>
        private List<ProFightDropInfo>                   _fightInfoList = new List<ProFightDropInfo>();
        private string                                   _levelName;
        private string                                   _mode;
        private string                                   _srcTaskName;
        private int _oldPlayerLevel;
        private int _newPlayerLevel;
        private Action                                   _onTaskEndAction;

        public PveInstanceLeveSweepResultUITask() : base(typeof(PveInstanceLeveSweepResultUITask).Name)
        {
        }

        /// <summary>
        /// The list is copied, so later changes to the caller's list don't reach this task.
        /// </summary>
        public void SetupForStart(List<ProFightDropInfo> fightInfoList, string levelName, string srcTaskName, Action onTaskEndAction = null)
        {
            _fightInfoList.Clear();
            _fightInfoList.AddRange(fightInfoList);
            _levelName = levelName;
            // The multi-run layout is chosen here, so UpdateDynamicDataToViewImpl takes its
            // SweepMulti branch.
            _mode = "SweepMulti";
            _srcTaskName = srcTaskName;

            // Example: runs going 10→10, 10→11 and 11→12 give old level 10 and new level 12, so
            // the dialog shows 10 to 12. With an empty list the old level stays int.MaxValue and
            // the new one 0, so OnConfirmButtonClick reaches its exception branch.
            int minOldPlayerLevel = int.MaxValue;
            int maxNewPlayerLevel = 0;
            foreach (var info in fightInfoList)
            {
                if(info.OrgPlayerLevel < minOldPlayerLevel)
                {
                    minOldPlayerLevel = info.OrgPlayerLevel;
                }
                if(info.NewPlayerLevel > maxNewPlayerLevel)
                {
                    maxNewPlayerLevel = info.NewPlayerLevel;
                }
            }
            _oldPlayerLevel = minOldPlayerLevel;
            _newPlayerLevel = maxNewPlayerLevel;

            _onTaskEndAction = onTaskEndAction;
        }

        /// <summary>
        /// Clears the level-up controller so a later load looks it up again, destroys its layer,
        /// then runs the end callback before the base stop.
        /// </summary>
        override protected void OnStop()
        {
            if (null != _levelUpDlgController)
            {
                _levelUpDlgController.ClearContext();
                _levelUpDlgController = null;
            }
            var sceneMgr = SceneManager.instance;
            sceneMgr.DestroyLayer(_levelUpDlgLayer);

            if (null != _onTaskEndAction)
            {
                _onTaskEndAction();
            }

            base.OnStop();
        }

        /// <summary>
        /// Only takes the level-up layer off the stack, keeping it alive, but still runs the end
        /// callback.
        /// </summary>
        override protected void OnPause()
        {
            var sceneMgr = SceneManager.instance;
            sceneMgr.RemoveFromStack(_levelUpDlgLayer);

            if (null != _onTaskEndAction)
            {
                _onTaskEndAction();
            }

            base.OnPause();
        }

        /// <summary>
        /// Both layers report to the same handler, which checks whether all loading is done.
        /// </summary>
        override protected void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;

            _uiLayer      = sceneMgr.FindOrCreateLayer("PveInstanceLeveSweepResultUI"    , ScreenLayerType.UI, ResourcePathHelper.GetResPath("PveInstanceLeveSweepResultUI"    )); _uiLayer      .events += OnLayerLoadFinished;
            _levelUpDlgLayer= sceneMgr.FindOrCreateLayer("ExpressLevelUpUI"     , ScreenLayerType.UI, ResourcePathHelper.GetResPath("ExpressLevelUpUI"     )); _levelUpDlgLayer.events += OnLayerLoadFinished;
        }

        override protected void UpdateDynamicDataCacheImpl()
        {
        }

        /// <summary>
        /// Gathers each distinct sprite used by any dropped item across all runs; empty or null
        /// sprite names are skipped, and ContainsKey keeps a sprite shared by several items from
        /// being added twice.
        /// </summary>
        override protected void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var fightInfo in _fightInfoList)
            {
                foreach (var dropItemInfo in fightInfo.ItemDrop)
                {
                    string spriteName = null;
                    string itemName;
                    bool isFragment = false;
                    PlayerContext.GetDetailFromDropItemInfo(dropItemInfo, out spriteName, out itemName, ref isFragment);

                    if(!string.IsNullOrEmpty(spriteName))
                    {
                        if (!spriteDict.ContainsKey(spriteName))
                        {
                            spriteDict.Add(spriteName, new SpriteInfo(spriteName));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The sweep layer is pushed first; the level-up layer stays off the stack until
        /// confirmation.
        /// </summary>
        override protected void OnLoadResComplete()
        {
            Debug.Log("SweepMsgBoxUITask::OnLoadResComplete");

            var sceneMgr = SceneManager.instance;
            sceneMgr.PushStack(_uiLayer);

            // Controllers are looked up only when not cached, so a repeated load doesn't attach
            // the confirm handlers a second time.
            if (null == _baseController)
            {
                var viewset = _uiLayer.GetComponentsInChildren<SweepMsgUIController>(true);
                if (0 == viewset.Length)
                {
                    throw new Exception("SweepMsgUIController can not find");
                }
                _baseController = viewset[0];
                // Both boxes share one handler because only one of them is shown per mode.
                _baseController.SweepMsgTimesBox.eventOnConfirmButtonClick += OnConfirmButtonClick;
                _baseController.SweepMsg1TimeBox.eventOnConfirmButtonClick += OnConfirmButtonClick;
            }

            if (null == _levelUpDlgController)
            {
                var viewset = _levelUpDlgLayer.GetComponentsInChildren<ExpressLevelUpUIController>(true);
                if (0 == viewset.Length)
                {
                    throw new Exception("ExpressLevelUpUIController can not find");
                }
                _levelUpDlgController = viewset[0];
            }

            UpdateDynamicDataToView();

            UnblockUIInput();
        }

        /// <summary>
        /// Each layer unsubscribes after its own successful load unless the task has stopped; the
        /// completion check then decides whether every resource is ready.
        /// </summary>
        override protected void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }
            if (layerName == _levelUpDlgLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _levelUpDlgLayer.events -= OnLayerLoadFinished;
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        override protected void UpdateDynamicDataToViewImpl(string param = "")
        {
            switch (_mode)
            {
                case "SweepOnce":
                    _baseController.InitMsgForOnceSweep();
                    var onceBox = _baseController.SweepMsg1TimeBox;
                    onceBox.SetSweepLevelName(_levelName);
                    // Single-run mode shows only the first entry of the list.
                    onceBox.SetDropItemInfo(_fightInfoList[0], _spriteDict);
                    break;
                case "SweepMulti":
                    _baseController.InitMsgForMultiSweep();
                    var controllerMulti = _baseController.SweepMsgTimesBox;
                    controllerMulti.SetSweepLevelName(_levelName);
                    controllerMulti.SetDropItemInfo(_fightInfoList, _spriteDict);
                    break;
                default:
                    break;
            }
        }

        void OnConfirmButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The scroll view is stopped before either leaving or swapping layers.
            _baseController.SweepMsgTimesBox.StopScrollViewMoveProcess();
            // Equal levels mean nothing to announce, so the task just stops.
            if(_oldPlayerLevel == _newPlayerLevel)
            {
                Stop();
            }
            else if(_newPlayerLevel > _oldPlayerLevel)
            {
                // The sweep layer is replaced on the stack by the level-up layer rather than
                // destroyed.
                var sceneMgr = SceneManager.instance;
                sceneMgr.RemoveFromStack(_uiLayer);
                sceneMgr.PushStack(_levelUpDlgLayer);

                var newMainSceneBtnMap = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirementMap();
                _levelUpDlgController.ShowExpressLevelUpUI(_oldPlayerLevel, _newPlayerLevel);
                // The first function whose NeedLevel equals the current bjLevel is announced, its
                // main-scene button is wired, and the method returns, so in that case the level-up
                // confirm handler is never attached and only one of the two exits is live.
                foreach (var kvp in newMainSceneBtnMap)
                {
                    if (GameClient.instance.playerContext.bjLevel == kvp.Value.NeedLevel && !string.IsNullOrEmpty(kvp.Value.FunctionName))
                    {
                        _levelUpDlgController.ShowNewSystemOpenUI(GameClient.instance.playerContext.bjLevel, kvp.Value.FunctionName, true);
                        _levelUpDlgController.EventOnMainSceneButtonClick += OnUIMainUIButtonClick;
						return;
                    }
                }

                // Reached only when no function opens at the current level.
                _levelUpDlgController.EventOnConfirmButtonClick += OnLevelUpDlgConfirmButtonClick;
            }
            else
            {
                throw new Exception(string.Format("Sweep Level data error: newPlayerLevel = {0}, oldPlayerLevel={1}", _newPlayerLevel, _oldPlayerLevel));
            }
        }

		/// <summary>
		/// Pauses the task that opened this sweep, ends the user guide, stops this task and then
		/// starts the main scene task. The handler is removed before stopping so a second click
		/// can't fire it again.
		/// </summary>
		override protected void OnUIMainUIButtonClick()
		{
            if (state != TaskState.Running)
            {
                return;
            }
			if (_blockUIInput)
			{
				return;
			}

            UITaskManager.Instance.PauseUITask(_srcTaskName);

			_levelUpDlgController.EventOnMainSceneButtonClick -= OnUIMainUIButtonClick;
			PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();

			Stop();
			UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
		}

        void OnLevelUpDlgConfirmButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }

            // Unsubscribing before Stop keeps the handler from piling up if the dialog controller
            // is reused.
            _levelUpDlgController.EventOnConfirmButtonClick -= OnLevelUpDlgConfirmButtonClick;
            Stop();
        }

        /// <summary>
        /// Sprites and dynamic data are always refreshed, since each sweep brings a different drop
        /// list.
        /// </summary>
        override protected bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        override protected bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }
    }
}

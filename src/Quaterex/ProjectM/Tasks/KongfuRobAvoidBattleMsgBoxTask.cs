/*
 * Shows a confirmation box for avoiding kongfu rob fights, paid with either an item or gold
 * depending on a mode string, and sends the avoid request on confirm. SetupForStart must supply
 * the mode and a completion callback before the task starts, because the mode selects both the
 * cached amounts and the view setup. After the layer loads, the controller is found once, its
 * buttons are wired and the view is filled from the cache. Confirming blocks input until the
 * network task stops, then either runs the callback and pauses the box or shows a failure tip.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    public class KongfuRobAvoidBattleMsgBoxTask : UITaskBase
    {
        /// <summary>
        /// Current holding of the paying item or gold, filled by UpdateDynamicDataCacheImpl; both
        /// amounts stay 0 for an unknown mode.
        /// </summary>
        private int _currItemOrGoldNum;
        private int _needItemOrGoldNum;
        private System.Action _onGetAvoidBattleTime;
        private string _mode;

        public KongfuRobAvoidBattleMsgBoxTask() : base(typeof(KongfuRobAvoidBattleMsgBoxTask).Name)
        {

        }

        /// <summary>
        /// A mode other than "CostByItem" or "CostByGold" leaves the view unset and skips the gold
        /// check on confirm.
        /// </summary>
        public void SetupForStart(string mode,System.Action onGetAvoidBattleTime)
        {
            _mode = mode;
            _onGetAvoidBattleTime = onGetAvoidBattleTime;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sm = SceneManager.instance;
            _uiLayer = sm.FindOrCreateLayer("AvoidBattleMsgBoxPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("AvoidBattleMsgBoxPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void ClearDynamicRes()
        {
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            switch (_mode)
            {
                case "CostByItem":
                    // The item id comes from a configurable constant and the holding is cast to
                    // int; item mode always needs exactly one.
                    _currItemOrGoldNum = (int)GameClient.instance.playerContext.GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.KongfuRobAvoidFightItemCost).Value);
                    _needItemOrGoldNum = 1;
                    break;
                case "CostByGold":
                    _currItemOrGoldNum = GameClient.instance.playerContext.goldMoney;
                    // Gold mode compares against a configured cost; e.g. with 80 gold and a cost
                    // of 100, confirming shows a tip and sends nothing.
                    _needItemOrGoldNum = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.KongfuRobAvoidFightGoldCost).Value;
                    break;
                default:
                    _currItemOrGoldNum = 0;
                    _needItemOrGoldNum = 0;
                    break;
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {

        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("KongfuRobAvoidBattleMsgBoxTask::OnLoadResComplete");
            var sm = SceneManager.instance;
            sm.PushStack(_uiLayer);

            // The controller is looked up and its button events hooked only on the first load, so
            // reloading the layer does not subscribe the handlers twice.
            if (_baseController == null)
            {
                var controllers = _uiLayer.GetComponentsInChildren<KongfuRobAvoidBattleMsgBoxUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("KongfuRobAvoidBattleMsgBoxUIController can not find");
                }
                else
                {
                    _baseController = controllers[0];
                    _baseController.eventOnCancelButtonClick  += OnCancelButtonClick;
                    _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
                }
            }

            UpdateDynamicDataToView(string.Empty);

            // Releases the input block that both button handlers check before acting.
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            ClearDynamicRes();
            switch (_mode)
            {
                case "CostByItem":
                    _baseController.SetMsgBoxInfoByItem(_currItemOrGoldNum);
                    break;
                case "CostByGold":
                    _baseController.SetMsgBoxInfoByGold(_currItemOrGoldNum);
                    break;
                default:
                    break;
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

        void OnCancelButtonClick()
        {
            // Clicks are ignored unless the task is running and no request is in flight;
            // cancelling pauses the box rather than stopping it.
            if(state != TaskState.Running)
            {
                return;
            }

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");

            Pause();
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
            switch (_mode)
            {
                // Item mode sends the request without checking the item count here.
                case "CostByItem":
                    break;
                case "CostByGold":
                    if(GameClient.instance.playerContext.goldMoney < _needItemOrGoldNum)
                    {
                        TipsBoxTask.Show("元宝不足, 不能进行操作, 后面要替换为统一对话框");
                        return;
                    }
                    break;
                default:
                    break;
            }
            // Input stays blocked from here until the network task stops, which keeps a second
            // confirm from sending a duplicate request.
            BlockUIInput();
            var task = new KongfuRobAvoidingFightReqNetTask();
            task.onStop += (Task stoppedTask) =>
                {
                    UnblockUIInput();
                    var t = stoppedTask as KongfuRobAvoidingFightReqNetTask;
                    // On failure the box stays open with input unblocked so the player can retry
                    // or cancel; only success runs the callback and pauses it.
                    if (t.isSuccess)
                    {
                        if (_onGetAvoidBattleTime != null)
                        {
                            _onGetAvoidBattleTime();
                        }
                            
                        Pause();
                    }

                    else if (t.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }

                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }  ;
            task.Start();
        }

       

        /// <summary>
        /// Typed view of the base _uiCtrl; the getter yields null if the stored controller is of
        /// another type.
        /// </summary>
        KongfuRobAvoidBattleMsgBoxUIController _baseController
        {
            get
            {
                return _uiCtrl as KongfuRobAvoidBattleMsgBoxUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

    }
}

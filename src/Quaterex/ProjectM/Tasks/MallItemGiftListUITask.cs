/*
 * Runs the mall screen that lists either purchasable items or gifts, plus a quantity dialog for
 * buying one entry. Loading creates two screen layers, the list and the quantity picker. Once
 * resources are in, the list controller's buttons are wired and the list for _mode is shown,
 * sorted and filtered by purchase limit. Switching tab fetches the other list from the server
 * before _mode changes. A buy click remembers the entry, opens the quantity dialog and bounds the
 * count by the purchase limits or by affordable gold. Confirming hands the count to the static Buy
 * helper, which sends the purchase or opens the lack-of-money box.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    internal class MallItemGiftListUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Quantity in the open buy dialog. It is reset to 1 on every buy click and is never left
        /// below 1 by the step handler.
        /// </summary>
        private int selectBuyNum = 1;
        /// <summary>
        /// Entry whose buy button was clicked last. The quantity dialog's handlers read its limits
        /// and price, so they depend on a buy click having set it.
        /// </summary>
        private MallListItemUIController currentMallItemUIController;

        /// <summary>
        /// Which list is shown: "Item" or "Gift". UpdateDynamicDataToViewImpl rebuilds no list for
        /// any other value.
        /// </summary>
        public string _mode = "Item";

        /// <summary>
        /// Layer holding the quantity dialog. It is pushed on a buy click, removed on confirm or
        /// cancel, and destroyed when the task stops.
        /// </summary>
        private QuaterexScreenLayer _selectMultiItemUILayer;
        /// <summary>
        /// Typed view of the base's _uiCtrl. The as cast yields null while _uiCtrl is unset or of
        /// another type, and OnLoadResComplete relies on that to wire handlers only once.
        /// </summary>
        public MallItemGiftUIController _mallItemGiftUIController
        {
            get
            {
                return this._uiCtrl as MallItemGiftUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }
        /// <summary>
        /// Dialog controller that the factory returned for the last operation type. It stays null
        /// until the first buy click.
        /// </summary>
        public SelectMultiItemUIController _selectBuyUICtrl
        {
            get;
            set;
        }
        private SelectMultiItemFactoryController _selectUIFactoryCtrl;
      
        public MallItemGiftListUITask() :
            base(PMCommon.GetTypeName<MallItemGiftListUITask>())
        {

        }

        /// <summary>
        /// Sets the list shown on the next view update. The string is compared with "Item" and
        /// "Gift" exactly as given.
        /// </summary>
        public void SetupForStart(string mode)
        {
            _mode = mode;
        }

        protected override bool OnStart()
        {
            Debug.Log("MallItemGiftUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("MallItemGiftUITask::OnStop");
            // Destroys the quantity layer created in StartLoadLayerRes before the base stop runs.
            SceneManager.instance.DestroyLayer(_selectMultiItemUILayer);

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("MallItemGiftUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("ShopListUITask::OnPause");
            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            // The list layer goes onto the screen stack here; the quantity layer is pushed only on
            // a buy click.
            SceneManager.instance.PushStack(_uiLayer);
            // Controller lookup and handler wiring happen only while the controller is unset, so
            // later loads of the same task do not add the handlers a second time.
            if (_mallItemGiftUIController == null)
            {
                MallItemGiftUIController[] ctrls = _uiLayer.GetComponentsInChildren<MallItemGiftUIController>(true);
                // The search includes inactive children, and a layer without the controller raises
                // an exception.
                if (ctrls.Length == 0)
                {
                    throw new System.Exception("MallItemGiftUIController can not find");
                }
                _mallItemGiftUIController = ctrls[0];
                _mallItemGiftUIController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _mallItemGiftUIController.EventOnRechargeButtonClick += OnRechargeButtonClick;
                _mallItemGiftUIController.EventOnGachaButtonClick += OnGachaButtonClick;
                _mallItemGiftUIController.EventOnGiftButtonClick += OnGiftButtonClick;
                _mallItemGiftUIController.EventOnItemButtonClick += OnItemButtonClick;
                _mallItemGiftUIController.anyItemListPrefabUIController.EventOnMallItemIconSpriteClick += OnMallItemIconSpriteClick;
                _mallItemGiftUIController.anyItemListPrefabUIController.EventOnMallItemBuyButtonClick += OnMallItemBuyButtonClick;
            }

            // This is gated on _selectBuyUICtrl, which only a buy click sets, so the factory is
            // looked up again on each load until then.
            if (_selectBuyUICtrl == null)
            {
                SelectMultiItemFactoryController[] ctrl = _selectMultiItemUILayer.GetComponentsInChildren<SelectMultiItemFactoryController>(true);
                if (ctrl.Length == 0)
                {
                    throw new System.Exception("SelectMultiItemFactoryController can not find");
                }
                _selectUIFactoryCtrl = ctrl[0];
            }

            // Input is unblocked only after the view has been given its data.
            UpdateDynamicDataToView();

            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager scMgr = SceneManager.instance;
            // Both layers report to the same load callback, and OnLayerLoadFinished tells them
            // apart by layer name.
            _uiLayer = scMgr.FindOrCreateLayer("MallItemGiftUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("MallItemGiftUI"));
            _uiLayer.events += OnLayerLoadFinished;

            _selectMultiItemUILayer = scMgr.FindOrCreateLayer("SelectItemNumPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("SelectItemNumPrefab"));
            _selectMultiItemUILayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            // When the quantity layer reports LoadOk and the task is not stopped, the task stops
            // listening to that layer's events. Every event, this one included, still goes to the
            // base handler.
            if (layerName == _selectMultiItemUILayer.name && eventName == ScreenLayerEvent.LoadOk && base.state != TaskState.Stopped)
            {
                _selectMultiItemUILayer.events -= OnLayerLoadFinished;
            }

            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        /// <summary>
        /// Collects one SpriteInfo per distinct icon across both the item list and the gift list.
        /// The ContainsKey check keeps Dictionary.Add from throwing when two entries share an icon.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (ClientMallItemInfo info in GameClient.instance.playerContext.MallItemList)
            {
                if (!spriteDict.ContainsKey(info.IconRes))
                {
                    SpriteInfo spriteInfo = new SpriteInfo(info.IconRes);
                    spriteDict.Add(info.IconRes, spriteInfo);
                }
            }
            foreach (ClientMallItemInfo info in GameClient.instance.playerContext.MallGiftList)
            {
                if (!spriteDict.ContainsKey(info.IconRes))
                {
                    SpriteInfo spriteInfo = new SpriteInfo(info.IconRes);
                    spriteDict.Add(info.IconRes, spriteInfo);
                }
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // The mode switch runs only on a change, so refreshes within the same tab leave the
            // view's mode alone.
            if (_mallItemGiftUIController.Mode != _mode)
            {
                _mallItemGiftUIController.SwitchMode(_mode);
            }

            // A param containing "NoUpdateList" skips the list rebuild and only refreshes gold.
            // The confirm handler passes _mode, which is "Item" or "Gift" and never contains that
            // text, so every purchase rebuilds the list.
            if (!param.Contains("NoUpdateList"))
            {
                switch (_mode)
                {
                    case "Item":
                        // Sorts the player context's shared list in place before binding. The
                        // filter keeps an entry when it has no total limit (TotalBuyCountMax 0) or
                        // is still under it. For example, with a max of 5, an entry bought 5 times
                        // is hidden and one bought 4 times is shown.
                        GameClient.instance.playerContext.MallItemList.Sort(SortComparisons.MallItemComparisons);
                        _mallItemGiftUIController.anyItemListPrefabUIController.InitWithList<ClientMallItemInfo>(GameClient.instance.playerContext.MallItemList,
                                   _spriteDict, "", false, itemInfo => { return itemInfo.TotalBuyCountMax == 0 || itemInfo.TotalBuyCount < itemInfo.TotalBuyCountMax; });
                        break;
                    case "Gift":
                        GameClient.instance.playerContext.MallGiftList.Sort(SortComparisons.MallItemComparisons);
                        _mallItemGiftUIController.anyItemListPrefabUIController.InitWithList<ClientMallItemInfo>(GameClient.instance.playerContext.MallGiftList,
                                    _spriteDict, "", false, itemInfo => { return itemInfo.TotalBuyCountMax == 0 || itemInfo.TotalBuyCount < itemInfo.TotalBuyCountMax; });
                        break;
                    default:
                        break;
                }
            }

            // Gold is refreshed whether or not the list was rebuilt.
            _mallItemGiftUIController.SetGoldMoney(GameClient.instance.playerContext.goldMoney);
        }

        /// <summary>
        /// Refreshes the dialog from currentMallItemUIController and selectBuyNum. The count label
        /// shows the total limit when one is set and the daily one otherwise. The cost is quantity
        /// times current price, so 3 at 50 gold shows 150.
        /// </summary>
        private void UpdateSelectBuyNumWnd()
        {
            if (currentMallItemUIController.MallItemInfo.TotalBuyCountMax != 0)
            {
                _selectBuyUICtrl.SetReleaseTimesValueLabel(currentMallItemUIController.MallItemInfo.TotalBuyCount,
                                                     currentMallItemUIController.MallItemInfo.TotalBuyCountMax);
            }
            else
            {
                _selectBuyUICtrl.SetReleaseTimesValueLabel(currentMallItemUIController.MallItemInfo.TodayBuyCount,
                                                    currentMallItemUIController.MallItemInfo.TodayBuyCountMax);
            }
            _selectBuyUICtrl.SetNumberValueLabel(selectBuyNum);
            _selectBuyUICtrl.SetTotalCostGoldValueLabel(selectBuyNum * currentMallItemUIController.MallItemInfo.CurrentGoldPrice);
        }

        private void ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType type)
        {
            // The handlers are removed before being added. When the factory hands back the same
            // controller on later buy clicks, each event keeps one subscription instead of
            // stacking.
            _selectBuyUICtrl = _selectUIFactoryCtrl.GetSelectUIControllerByType(type);
            _selectBuyUICtrl.EventOnConfirmButtonClick -= OnBuyNumConfirmButtonClick;
            _selectBuyUICtrl.EventOnCancelButtonClick -= OnBuyNumCancelButtonClick;
            _selectBuyUICtrl.EventOnUpdateBuyNumButtonClick -= OnUpdateSelectBuyNumButtonClick;
            _selectBuyUICtrl.EventOnConfirmButtonClick += OnBuyNumConfirmButtonClick;
            _selectBuyUICtrl.EventOnCancelButtonClick += OnBuyNumCancelButtonClick;
            _selectBuyUICtrl.EventOnUpdateBuyNumButtonClick += OnUpdateSelectBuyNumButtonClick;
        }

        // UI click handler
        private void OnRechargeButtonClick()
        {
            Debug.Log("MallItemGiftListUITask::OnRechargeButtonClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            // This task is paused, not stopped, before the recharge screen starts.
            Pause();

            UITaskManager.Instance.StartUITask<RechargeUITask>(PMCommon.GetTypeName<RechargeUITask>(), delegate (RechargeUITask uiTask)
            {
                uiTask.SetupForStart("Recharge", null);
            });
            return;
        }

        private void OnGachaButtonClick()
        {
            Debug.Log("MallItemGiftListUITask :: OnGachaButtonClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Pauses this task before opening the mall screen in gamble mode.
            Pause();

            UITaskManager.Instance.StartUITask<MallUITask>(PMCommon.GetTypeName<MallUITask>(), delegate (MallUITask uiTask)
            {
                uiTask.SetupForStart("GambleCharacter");
            });
            return;
        }

        private void OnGiftButtonClick()
        {
            OnMallItemListButtonClick(MallItemType.GIFT);
        }
        private void OnItemButtonClick()
        {
            OnMallItemListButtonClick(MallItemType.ITEM);
        }

        internal void OnMallItemListButtonClick(MallItemType type)
        {
            Debug.Log("MallItemGiftListUITask::OnMallItemListButtonClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }
            // Clicking the tab that is already shown does nothing: no sound and no request.
            if (((type == MallItemType.ITEM) && (_mode == "Item")) || ((type == MallItemType.GIFT) && (_mode == "Gift")))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Input stays blocked until the list request stops, whatever its outcome, so another
            // tab click cannot start a second request in the meantime.
            BlockUIInput();
            // start MallItemList request task.
            MallItemListReqNetTask task = new MallItemListReqNetTask(type);
            task.onStop += delegate (Task t)
            {
                UnblockUIInput();
                MallItemListReqNetTask listTask = t as MallItemListReqNetTask;
                if (listTask.isSuccess)
                {
                    // _mode changes only after a successful fetch. On failure the previous list
                    // stays shown with its mode.
                    if (type == MallItemType.ITEM)
                    {
                        _mode = "Item";
                    }
                    if (type == MallItemType.GIFT)
                    {
                        _mode = "Gift";
                    }
                    UpdateDynamicDataAndView();
                }
                else
                {
                    // isRelogin chooses between the relogin tip and the general network-failure
                    // tip.
                    if (listTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                }
                return;
            };

            task.Start();
            return;
        }

        private void OnMallItemIconSpriteClick(MallListItemUIController ctrl)
        {
            Debug.Log("MallItemGiftListUITask :: OnMallItemIconSpriteClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // For entries whose type is not Item, a temporary ConfItem is filled from the mall
            // entry's icon, name and description. Item entries use the config looked up by ItemID.
            ConfItem confItemTemp;
            if (ctrl.MallItemInfo.ItemType != ItemType.Item)
            {
                confItemTemp = new ConfItem();
                confItemTemp.Icon = ctrl.MallItemInfo.IconRes;
                confItemTemp.Name = ctrl.MallItemInfo.Name;
                confItemTemp.DetailDesc = ctrl.MallItemInfo.DetailDesc;
            }
            else
            {
                confItemTemp = LogicDataHelper.ConfigDataLoader.GetItemInfo(ctrl.MallItemInfo.ItemID);
            }
            // Items whose use function is StaticBox open a preview of the box's contents, looked
            // up by UseParam. Any other item opens the item info screen with the entry's count.
            if (confItemTemp.UseFunId == ItemUseFunctionType.StaticBox)
            {
                ConfStaticBox confBoxInfo = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(confItemTemp.UseParam);
                StartGiftPreview(confBoxInfo.Content);
            }
            else
            {
                UITaskManager.Instance.StartUITask<ItemInfoUITask>(PMCommon.GetTypeName<ItemInfoUITask>(),
                                                                delegate (ItemInfoUITask task)
                                                                {
                                                                    task.SetupForStart(confItemTemp, ctrl.MallItemInfo.ItemCount, null);
                                                                }
                                                                );
            }

            return;
        }

        /// <summary>
        /// Opens the gift preview on a box's contents.
        /// </summary>
        internal static void StartGiftPreview(List<StaticBoxContent> list)
        {
            // The conversion runs inside the setup callback. Each box content becomes a
            // ProDropItemInfo with Type and Num cast to int and Id copied.
            UITaskManager.Instance.StartUITask<GiftPreviewUITask>(PMCommon.GetTypeName<GiftPreviewUITask>(), delegate (GiftPreviewUITask task)
            {
                List<Protocol.ProDropItemInfo> itemList = new List<Protocol.ProDropItemInfo>();
                foreach (StaticBoxContent _content in list)
                {
                    itemList.Add(new Protocol.ProDropItemInfo()
                    {
                        Type = (int)_content.Type,
                        Id = _content.Id,
                        Num = (int)_content.Num
                    });
                }
                task.SetupForStart(itemList);
            });
        }

        private void OnMallItemBuyButtonClick(MallListItemUIController ctrl)
        {
            Debug.Log("MallItemGiftListUITask::OnMallItemBuyButtonClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Remembered for the quantity dialog's handlers, which all read this entry's limits
            // and price.
            currentMallItemUIController = ctrl;

            // The dialog handlers are rewired before the layer is pushed, and the quantity
            // restarts at 1 on each open.
            ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType.BuyItem);
            SceneManager.instance.PushStack(_selectMultiItemUILayer);

            selectBuyNum = 1;
            UpdateSelectBuyNumWnd();
            return;
        }

        private void OnBuyNumConfirmButtonClick()
        {
            Debug.Log("MallItemGiftListUITask::OnBuyNumConfirmButtonClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The dialog closes before the request is sent, whatever the result.
            SceneManager.instance.RemoveFromStack(_selectMultiItemUILayer);

            // The price used is the entry's CurrentGoldPrice at confirm time. onReply refreshes
            // the view, and onRechargeReturn starts a new list task in the current mode.
            Buy(this, currentMallItemUIController.MallItemInfo.MallItemID, selectBuyNum, currentMallItemUIController.MallItemInfo.CurrentGoldPrice, delegate ()
            {
                UpdateDynamicDataToViewImpl(_mode);
            }, delegate ()
            {
                UITaskManager.Instance.StartUITask<MallItemGiftListUITask>(PMCommon.GetTypeName<MallItemGiftListUITask>(), delegate (MallItemGiftListUITask uiTask)
                {
                    uiTask.SetupForStart(_mode);
                });
            });
        }

        /// <summary>
        /// Buys count of a mall entry at goldPrice each, shows the reply's tip and then runs onReply. With too
        /// little gold the lack-of-money box opens instead: its recharge button pauses from, and onRechargeReturn
        /// opens the buyer's screen again.
        /// </summary>
        internal static void Buy(UITaskBase from, int mallItemID, int count, int goldPrice, System.Action onReply, System.Action onRechargeReturn)
        {
            // Affordability is checked on the client before any request is sent. Price 50 and
            // count 3 need 150 gold, so with 120 the lack-of-money box opens and nothing is sent.
            if (GameClient.instance.playerContext.goldMoney >= (goldPrice * count))
            {
                MallItemBuyReqNetTask task = new MallItemBuyReqNetTask();
                task.MallItemID = mallItemID;
                task.PurchaseCount = count;
                // The reply handler sets isSuccess only when Result is 0. The success tip needs
                // both; any failure shows either the relogin tip or the general network tip.
                task.onStop += delegate (Task t)
                {
                    MallItemBuyReqNetTask buyTask = t as MallItemBuyReqNetTask;
                    if (buyTask.isSuccess)
                    {
                        if (buyTask.Result == 0)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MallItemGiftBuySucceed").Value);
                        }
                    }
                    else
                    {
                        if (buyTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }
                    }

                    // onReply runs after either outcome, so callers refresh even when the purchase
                    // failed.
                    onReply();
                    return;
                };
                task.Start();
            }
            else
            {
                // Not enough gold: the message box's first callback opens the buyer's screen again,
                // and the second pauses it.
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(PMCommon.GetTypeName<LackMoneyMsgBoxUITask>(), delegate (LackMoneyMsgBoxUITask task)
                {
                    task.SetupForStart(onRechargeReturn, delegate ()
                    {
                        from.Pause();
                    });
                });
                return;
            }
        }

        private void OnBuyNumCancelButtonClick()
        {
            Debug.Log("MallItemGiftListUITask::OnBuyNumCancelButtonClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            // Cancel only closes the dialog. selectBuyNum and the remembered entry stay until the
            // next buy click resets them.
            SceneManager.instance.RemoveFromStack(_selectMultiItemUILayer);
            return;
        }

        private void OnUpdateSelectBuyNumButtonClick(int delta)
        {
            Debug.Log("MallItemGiftListUITask::OnUpdateBuyNumButtonClick");
            if (_blockUIInput || base.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The quantity is bounded by the first limit that is set: the total limit, then the
            // daily limit, then affordable gold.
            if (currentMallItemUIController.MallItemInfo.TotalBuyCountMax != 0)
            {
                // The tip shows when the quantity is already at the limit and the step goes up;
                // the step is still applied and then clamped. For example, a max of 10 with 7
                // bought leaves 3, so from 3 a +1 step shows the tip, gives 4, and is clamped back
                // to 3.
                int remainCount = currentMallItemUIController.MallItemInfo.TotalBuyCountMax - currentMallItemUIController.MallItemInfo.TotalBuyCount;
                if (selectBuyNum >= remainCount && delta > 0)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TotalPurchaseOut").Value);
                }
                selectBuyNum += delta;
                if (selectBuyNum > remainCount)
                {
                    selectBuyNum = remainCount;
                }
            }
            else
            {
                // Without a total limit, the daily limit bounds the quantity by the same rule.
                if (currentMallItemUIController.MallItemInfo.TodayBuyCountMax != 0)
                {
                    int remainCount = currentMallItemUIController.MallItemInfo.TodayBuyCountMax - currentMallItemUIController.MallItemInfo.TodayBuyCount;
                    if (selectBuyNum >= remainCount && delta > 0)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TotalPurchaseOut").Value);
                    }
                    selectBuyNum += delta;
                    if (selectBuyNum > remainCount)
                    {
                        selectBuyNum = remainCount;
                    }
                }
                else
                {
                    // With no limits, gold bounds the quantity. With 120 gold at price 50,
                    // stepping from 2 to 3 needs 150, so the quantity becomes 120 / 50 = 2 by
                    // integer division.
                    selectBuyNum += delta;
                    if (GameClient.instance.playerContext.goldMoney < (selectBuyNum * currentMallItemUIController.MallItemInfo.CurrentGoldPrice))
                    {
                        selectBuyNum = GameClient.instance.playerContext.goldMoney / currentMallItemUIController.MallItemInfo.CurrentGoldPrice;
                    }
                }
            }


            // The floor of 1 overrides the clamps above: with nothing left to buy, or gold below
            // one price, the dialog still shows 1.
            if (selectBuyNum < 1)
            {
                selectBuyNum = 1;
            }

            UpdateSelectBuyNumWnd();
            return;
        }
    }
}

/*
 * Client tasks for card operations and for the one-of-three card selection screen. Each
 * NetworkTransactionTask subclass keeps its request arguments from the constructor. It attaches
 * its ack handler to the player context in RegisterNetworkEvent and sends the request in
 * StartNetWorking. The handler records success as Result == 0, keeps the ack in Msg and stops the
 * task. CardSelectUITask loads the selection layer, collects sprites for three cards named by
 * config constants, shows them through CardSelectUIController, and on confirm runs
 * CardSelectReqNetTask, moving on to MainSceneUITask on success or showing a tip on failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Utility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.Common.Debug;


namespace Quaterex.ProjectM.Tasks
{
    // @ 卡牌强化
    class CardEnhanceReqTask : NetworkTransactionTask
    {
        /// <summary>
        /// Instance id of the card to enhance; it is sent unchanged with the request.
        /// </summary>
        private ulong _cardInstanceId;
        /// <summary>
        /// Forwarded as the second argument of OnCardEnhanceReq; it is false when the constructor's
        /// optional argument is left out.
        /// </summary>
        private bool _isContinuous;

        public CardEnhanceReqTask(ulong cardInstanceId, bool IsContinuous = false)
            : base(typeof(CardEnhanceReqTask).Name,0)
        {
            _cardInstanceId = cardInstanceId;
            _isContinuous = IsContinuous;
        }

        /// <summary>
        /// Set only when the ack arrives, so it stays null if the task stops without one; callers
        /// should check it before reading fields.
        /// </summary>
        public CardEnhanceAck Msg { get; private set;}

        // @ 自动注册和反注册网络事件
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            // The handler is attached after the base registration and detached before the base
            // unregistration, so the two methods mirror each other.
            GameClient.instance.playerContext.EventOnCardEnhanceAck += OnCardEnhanceAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardEnhanceAck -= OnCardEnhanceAck;

            base.UnregisterNetworkEvent();
        }

        // @ 子类重载实现，发送相应网络请求
        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // The base setup runs first; the reply does not come back as a return value but
            // through EventOnCardEnhanceAck to OnCardEnhanceAck.
            GameClient.instance.playerContext.OnCardEnhanceReq(_cardInstanceId, _isContinuous);
        }

        // @ 网络处理流程
        void OnCardEnhanceAck(CardEnhanceAck msg)
        {
			// Any nonzero Result counts as failure, and the whole ack is still kept in Msg so
			// callers can read the code.
			isSuccess = msg.Result == 0;
            Msg = msg;

			// isSuccess and Msg are assigned before Stop so onStop listeners, which read them, see
			// the final values.
			Stop();
        }
    }

    // @ 卡牌进化
    class CardEvolutionReqTask : NetworkTransactionTask
    {
        private ulong _cardInstanceId;

        public CardEvolutionReqTask(ulong cardInstanceId)
            : base(typeof(CardEvolutionReqTask).Name,0)
        {
            _cardInstanceId = cardInstanceId;
        }

        /// <summary>
        /// Stays null until OnCardEvolutionAck runs.
        /// </summary>
        public CardEvolutionAck Msg { get; private set; }

        // @ 自动注册和反注册网络事件
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnCardEvolutionAck += OnCardEvolutionAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardEvolutionAck -= OnCardEvolutionAck;

            base.UnregisterNetworkEvent();
        }

        // @ 子类重载实现，发送相应网络请求
        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // Only the card instance id is sent; the reply is routed to OnCardEvolutionAck through
            // the subscription made in RegisterNetworkEvent.
            GameClient.instance.playerContext.OnCardEvolutionReq(_cardInstanceId);
        }

        // @ 网络处理流程
        void OnCardEvolutionAck(CardEvolutionAck msg)
        {
            isSuccess = msg.Result == 0;
            Msg = msg;

            // Same order as the enhance task: the result and message are stored before Stop so
            // onStop listeners see them.
            Stop();
        }
    }

	// @ 卡牌锁定or解锁
	class CardSetLockReqTask : NetworkTransactionTask
	{
		private ulong _cardInstanceId;
		/// <summary>
		/// Passed unchanged to OnCardSetLock, with true for lock and false for unlock.
		/// </summary>
		private bool _isLock;

		public CardSetLockReqTask(ulong cardInstanceId, bool isLock)
			: base(typeof(CardSetLockReqTask).Name,0)
		{
			_cardInstanceId = cardInstanceId;
			_isLock = isLock;
		}

        public CardSetLockAck Msg { get; private set; }

		// @ 自动注册和反注册网络事件
		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();

			GameClient.instance.playerContext.EventOnCardSetLockAck += OnCardSetLockAck;
		}
		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnCardSetLockAck -= OnCardSetLockAck;

			base.UnregisterNetworkEvent();
		}

		// @ 子类重载实现，发送相应网络请求
		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			// This calls OnCardSetLock rather than a method ending in Req, but the reply still
			// arrives on EventOnCardSetLockAck.
			GameClient.instance.playerContext.OnCardSetLock(_cardInstanceId, _isLock);
		}

		// @ 网络处理流程
		void OnCardSetLockAck(CardSetLockAck msg)
		{
			// Only Result equal to zero counts as success; callers can still inspect Msg for the
			// code.
			isSuccess = msg.Result == 0;
            Msg = msg;

			Stop();
		}
	}


	// @ 卡牌超限
	class CardOverflyReqTask : NetworkTransactionTask
	{
		private ulong _cardInstanceId;

		public CardOverflyReqTask(ulong cardInstanceId)
			: base(typeof(CardOverflyReqTask).Name, 0)
		{
			_cardInstanceId = cardInstanceId;
		}

        /// <summary>
        /// Null until OnCardOverFlyAck stores the ack.
        /// </summary>
        public CardOverFlyAck Msg { get; private set; }

		// @ 自动注册和反注册网络事件
		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();

			GameClient.instance.playerContext.EventOnCardOverFlyAck += OnCardOverFlyAck;
		}
		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnCardOverFlyAck -= OnCardOverFlyAck;

			base.UnregisterNetworkEvent();
		}

		// @ 子类重载实现，发送相应网络请求
		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			// Only the card instance id is sent; the reply comes back through
			// EventOnCardOverFlyAck.
			GameClient.instance.playerContext.OnCardOverFlyReq(_cardInstanceId);
		}

		// @ 网络处理流程
		void OnCardOverFlyAck(CardOverFlyAck msg)
		{
			isSuccess = msg.Result == 0;
            Msg = msg;

			Stop();
		}
	}

    // @ 三选一卡牌选择
    public class CardSelectUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Optional callback run when the task stops; if it is null, stopping does nothing extra.
        /// </summary>
        protected Action _stopAction;

        public CardSelectUITask()
            : base(typeof(CardSelectUITask).Name)
        { }

        //@ SetupForStart 设置任务结束时的回调
        public void SetupForStart(Action stopAction)
        {
            // Each call replaces the earlier callback rather than adding to it, and only the
            // callback set when the task stops is run.
            _stopAction = stopAction;
        }

        protected override void OnStop()
        {
            // The base stop logic runs first and the callback runs after it.
            base.OnStop();
            if (_stopAction!= null)
            {
                _stopAction.Invoke();
            }
        }

    
        // @ 加载UI
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            // The layer is stored in _uiLayer before the load handler is attached, because
            // OnLayerLoadFinished compares each event's layer name with _uiLayer.name.
            _uiLayer = sceneManager.FindOrCreateLayer("CardSelectUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("CardSelectUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        // @ 加载完成UI
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("CardListUITask::OnLayerLoadFinished");

            // The handler is detached only for a LoadOk event from this task's own layer while the
            // task is not stopped. Other events leave it attached, and every event is still passed
            // on to the base.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && this.state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }
			base.OnLayerLoadFinished(layerName, eventName, param);
        }

        //@ CollectAllSpriteForLoadDynamicRes 根据数据配置文件收集所有需要显示图片，之后用于加载
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // The three card ids come from config constants. UpdateDynamicDataToViewImpl resolves
            // them the same way, so the keys added here are exactly the ones it later looks up in
            // _spriteDict.
            int cardId1 = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.CardSelectOneInThreeCardId1).Value;
            int cardId2 = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.CardSelectOneInThreeCardId2).Value;
            int cardId3 = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.CardSelectOneInThreeCardId3).Value;

            ConfCardInfo cardInfo1 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId1);
            ConfCardPictureInfo picInfo1 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo1.CardPictureId);
            SpriteInfo picSpriteInfo1 = new SpriteInfo(picInfo1.BattleCutInRes);
            // Dictionary.Add throws on a repeated key, so the three configured cards must resolve
            // to distinct BattleCutInRes paths.
            spriteDict.Add(picInfo1.BattleCutInRes, picSpriteInfo1);

            ConfCardInfo cardInfo2 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId2);
            ConfCardPictureInfo picInfo2 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo2.CardPictureId);
            SpriteInfo picSpriteInfo2 = new SpriteInfo(picInfo2.BattleCutInRes);
            spriteDict.Add(picInfo2.BattleCutInRes, picSpriteInfo2);

            ConfCardInfo cardInfo3 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId3);
            ConfCardPictureInfo picInfo3 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo3.CardPictureId);
            SpriteInfo picSpriteInfo3 = new SpriteInfo(picInfo3.BattleCutInRes);
            spriteDict.Add(picInfo3.BattleCutInRes, picSpriteInfo3);
        }

        // @ 加载完成
        protected override void OnLoadResComplete()
        {
            Debug.Log("CardSelectUITask::OnLoadResComplete");
            SceneManager sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);
            if (_uiLayer != null)
            {
                // The true argument also searches inactive children. If no controller is found the
                // load ends with an exception; if several are found, only the first is used.
                CardSelectUIController[] results = _uiLayer.GetComponentsInChildren<CardSelectUIController>(true);
                if (results.Length == 0)
                {
                    throw new Exception("CardSelectUIController can not find");
                }
                _cardSelectCtrl = results[0];
            }

            // Confirm clicks go to OnCardSelectConfirm, which starts the selection request.
            _cardSelectCtrl.EventOnCardSelectConfirm += OnCardSelectConfirm;
            UpdateDynamicDataToView();
            // Input is unblocked only after the view has been filled, so cards cannot be picked
            // before their data is shown.
            UnblockUIInput();
        }

        // @更新界面
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            int cardId1 = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.CardSelectOneInThreeCardId1).Value;
            int cardId2 = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.CardSelectOneInThreeCardId2).Value;
            int cardId3 = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.CardSelectOneInThreeCardId3).Value;


            ConfCardInfo cardInfo1 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId1);
            ConfCardPictureInfo picInfo1 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo1.CardPictureId);
            // The indexer throws if the sprite was not collected; using the same three config
            // constants as CollectAllSpriteForLoadDynamicRes keeps the keys in step.
            SpriteInfo pictureSpriteInfo1 = _spriteDict[picInfo1.BattleCutInRes];

            ConfCardInfo cardInfo2 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId2);
            ConfCardPictureInfo picInfo2 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo2.CardPictureId);
            SpriteInfo pictureSpriteInfo2 = _spriteDict[picInfo2.BattleCutInRes];

            ConfCardInfo cardInfo3 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId3);
            ConfCardPictureInfo picInfo3 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo3.CardPictureId);
            SpriteInfo pictureSpriteInfo3 = _spriteDict[picInfo3.BattleCutInRes];


            // Cards are passed in the order of the three config constants, each as sprite,
            // character name and card id.
            _cardSelectCtrl.InitCardSelectUI(pictureSpriteInfo1, cardInfo1.CharacterName, cardId1,
                                         pictureSpriteInfo2, cardInfo2.CharacterName, cardId2,
                                         pictureSpriteInfo3, cardInfo3.CharacterName, cardId3);
        }


        // @ 重载刷新界面逻辑
        protected override bool IsNeedReloadDynamicRes()
        {
            // The sprite set depends only on three config constants, so this task answers no both
            // here and for the data cache below.
            return false;
        }


        // @ 重载刷新界面逻辑
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected CardSelectUIController _cardSelectCtrl
        {
            // The as cast gives null when _uiCtrl holds a controller of another type.
            get { return _uiCtrl as CardSelectUIController; }
            set { _uiCtrl = value; }
        }

        public void OnCardSelectConfirm(int cardIdx)
        {
            CardSelectReqNetTask task = new CardSelectReqNetTask(cardIdx);
            // The handler runs when the request task stops, whether it succeeded or failed.
            task.onStop += (stoppedTask) =>
            {
                UnblockUIInput();
                CardSelectReqNetTask selectTask = stoppedTask as CardSelectReqNetTask;
                // On success this UI task stops itself and then starts MainSceneUITask.
                if (selectTask.isSuccess)
                {
                    Stop();
                    //角色选择成功后默认进入主界面
                    UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
                }
                else
                {
                    // A relogin failure gets its own string, and every other failure shows the
                    // generic NetTaskFail text.
                    if (selectTask.isRelogin)
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.NetTaskFailRelogin).Value);
                    else if (selectTask.Msg == null)
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.NetTaskFail).Value);
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.NetTaskFail).Value);
                    }
                }
            };
            // onStop is attached before Start, so the handler is already in place even if the task
            // stops during Start.
            task.Start();
        }
    }

    class CardSelectReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Sent unchanged by OnCardSelectOneInThreeReq; the public setter allows it to be changed
        /// before the task starts.
        /// </summary>
        public int CardIndex { get; set; }
        public PlayerSelectOneInThreeAck Msg { get; private set; }

        public CardSelectReqNetTask(int cardIdx)
            : base(typeof(CardSelectReqNetTask).Name,0)
        {
            CardIndex = cardIdx;
        }

        // @ 自动注册和反注册网络事件
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnCardSelectOneInThreeAck += OnCardSelectAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardSelectOneInThreeAck -= OnCardSelectAck;

            base.UnregisterNetworkEvent();
        }

        // @ 子类重载实现，发送相应网络请求
        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            
            GameClient.instance.playerContext.OnCardSelectOneInThreeReq(CardIndex);
        }

        // @ 网络处理流程
        void OnCardSelectAck(PlayerSelectOneInThreeAck _msg)
        {
            // Msg is stored even on failure, so callers can tell an ack with a nonzero Result
            // apart from no ack at all, when Msg stays null.
            Msg = _msg;
            
            isSuccess = _msg.Result == 0;
            Stop();

        }
    }
}

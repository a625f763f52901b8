/*
 * Runs the main hub screen. Starting it creates six screen layers and, through a LoadAssetsTask,
 * the battle team's sprite atlases and character models; whichever load callback finishes last
 * calls OnLoadResComplete, which pushes the layers, binds the controllers once and fills the view
 * through UpdateDynamicDataToView. The shared flag _blockUIInput gates the click handlers. Most
 * handlers play a sound, call OnUserGuideEnd to advance the user guide, then either pause this
 * task and start another UI task or send a network request whose onStop callback clears the flag
 * and handles success, relogin or failure. OnTick refreshes strength and energy once a second,
 * rolls random character talk and rotates the scrolling broadcast text. Pausing pulls the layers
 * off the scene stack, resuming pushes them back or reloads card resources when the battle team
 * changed, and stopping removes the player context subscriptions and destroys the layers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.SDK;

/// <summary>
/// Main player ui task.
/// </summary>
namespace Quaterex.ProjectM.Tasks{
	/// <summary>
	/// Derives from Task; OnStart, OnTick, OnPause, OnResume and OnStop are its overrides of the
	/// base lifecycle, and everything else here is called from them or from UI and player context
	/// events.
	/// </summary>
	public class MainSceneUITask : Task
	{
		/// <summary>
		/// Because it is static, it is read by OnStart of whichever instance starts next: when
		/// true, OnStart clears it, calls LoginTask.ReturnToLogin and returns false without loading
		/// anything.
		/// </summary>
		public static bool ReturnToLoginNow{
			get;
			set;
		}

		//随机广告随机对话随机回复不能衔接在一起的值，下一次计时更新的Timer <= 0 的值
		private float broadcastScrollDuration;
		/// <summary>
		/// Seconds accumulated from Time.deltaTime in OnTick; once it exceeds
		/// broadcastScrollDuration plus nextBroadcastDelayUpdateTime it is reset to zero and the
		/// next announcement text is shown, so each text scrolls fully and then waits the
		/// configured delay.
		/// </summary>
		float broadcastUpdateDateTime = 0;
		//人物对话参数
		private float lastTimeInfoUpdateTime;                               // to refrash data at exact secended
		/// <summary>
		/// Accumulates deltaTime toward characterTalkPeriod + characterTalkDurationTime. With
		/// period 5 s and duration 3 s the threshold is 8 s: ResetTalkRangTimeToDelayTime presets
		/// it to 3 s, leaving 5 s to the next roll, while after a successful talk roll it stays at
		/// 0, so the 3 s bubble plus 5 s pass before the next roll.
		/// </summary>
		private float lastCharacterChangeAnimationUpdateTime;               // Time count for changing character animation
		/// <summary>
		/// Read once in OnStart from TitleAdvertiseTextDelayTime and used as is, without the
		/// division by 1000 applied to the talk timings, so the config value is treated directly as
		/// seconds against the deltaTime sum.
		/// </summary>
		private float nextBroadcastDelayUpdateTime;                         // Time count for next broadcast beginning
		/// <summary>
		/// Threshold on a roll in [0, 10000): the character talks only when the roll is greater
		/// than this value, so 7000 leaves the 2999 rolls 7001 to 9999, about a 30% chance per
		/// roll, and a larger value means less talk.
		/// </summary>
		private int characterTalkProbability;
		/// <summary>
		/// Seconds between talk rolls, converted in OnStart from a millisecond config value; 5000
		/// becomes 5.0f.
		/// </summary>
		private float characterTalkPeriod;
		/// <summary>
		/// Seconds a talk bubble stays up, passed to SetCharacterTalk; also stored in milliseconds
		/// in config and divided by 1000.
		/// </summary>
		private float characterTalkDurationTime;
		/// <summary>
		/// Cleared when StartLoadDynamicRes begins and set at the end of OnDynamicResLoadFinished;
		/// CheckLoadResComplete needs it together with all six layer flags, so the view is filled
		/// only after the card atlases are assigned.
		/// </summary>
		bool _cardSpriteLoadFinished = false;
		/// <summary>
		/// Snapshot of the player context's battle team timestamp, taken when card resources start
		/// loading; NeedReloadDynamicRes reports a reload once the context's value has moved past
		/// it.
		/// </summary>
		DateTime _lastBattleTeamInfoUpdateTime;

		/// <summary>
		/// Card used for the talk text in OnTick and for the talk sound and animation in
		/// OnCharacterShowClick; UpdateDynamicDataToView and OnCharacterShowClick reassign it from
		/// CurrentSelectCardIndex, while OnCardSpriteClick does not touch it.
		/// </summary>
		ClientCardInfo CurrentClientCardInfo = null;

		/// <summary>
		/// Battle team slot indices that show a time reward tip. GetRewardList rebuilds it only
		/// when it is empty, so the chosen slots stay the same across refreshes until claims remove
		/// them.
		/// </summary>
		List<int> RewardIndexListCache = new List<int>();

		/// <summary>
		/// Storyboard ids handed to StoryBoardTask.SetupForStart at the three new player story
		/// points: before the one-of-three card selection, before the name is created, and after
		/// it.
		/// </summary>
		private const int _storyBoardIdBeforeCardSelect = 301;
		private const int _storyBoardIdBeforeCreateName = 401;
		private const int _storyBoardIdAfterCreateName = 501;
		#region Resources link
		/// <summary>
		/// Created or reused by name in StartLoadRes. OnPause removes all six from the scene stack,
		/// while OnResume and OnLoadResComplete push back only background, character show, main UI
		/// and daily task; the player info and rename layers are pushed on demand.
		/// </summary>
		QuaterexScreenLayer _bgLayer = null;
		QuaterexScreenLayer _characterShowLayer = null;
		QuaterexScreenLayer _mainSceneUILayer = null;
		QuaterexScreenLayer _playerInfoUILayer = null;
		QuaterexScreenLayer _dailyTaskUILayer = null;
		QuaterexScreenLayer _renameUILayer = null;

		/// <summary>
		/// Found in the loaded layers by OnLoadResComplete while _charShowCtrl or _mainSceneUICtrl
		/// is null; OnStop clears the main scene and daily task controllers, so a later start finds
		/// and wires them again.
		/// </summary>
		CharacterShowController _charShowCtrl = null;
		MainSceneUIController _mainSceneUICtrl = null;
		PlayerInfoUIController _playerInfoUICtrl = null;
		DailyTaskListUIController _dailyTaskUICtrl = null;
		RenameUIController _reNameTaskUICtrl = null;

		/// <summary>
		/// Sprite info per CardId, rebuilt by StartLoadDynamicRes with an atlas path and given its
		/// UIAtlas in OnDynamicResLoadFinished; a failed lookup there leaves that entry's atlas
		/// unassigned. Icon sprites draw team slots 1 and up and the player info head.
		/// </summary>
		Dictionary<int, SpriteInfo> _iconSprites = new Dictionary<int, SpriteInfo>();
		/// <summary>
		/// Long card pictures per CardId; UpdateDynamicDataToView uses these only for team slot 0.
		/// </summary>
		Dictionary<int, SpriteInfo> _longSprites = new Dictionary<int, SpriteInfo>();
		/// <summary>
		/// Instantiated body models keyed by BodyModelRes path, so cards sharing a model share one
		/// instance; StartLoadDynamicRes destroys every instance before reloading, and the
		/// dictionary is handed to the character show controller through Init.
		/// </summary>
		Dictionary<string, GameObject> _cardModles = new Dictionary<string, GameObject>();
		/// <summary>
		/// Daily task icon sprites keyed by the SpriteIcon string, so task types with the same icon
		/// share one entry.
		/// </summary>
		Dictionary<string, SpriteInfo> _taskIconSprites = new Dictionary<string, SpriteInfo>();

		/// <summary>
		/// Reward lists for daily bonus boxes 0, 1 and 2, built from config by
		/// OnPlayerContextDailyTaskInfoAck only while the dictionary is empty.
		/// </summary>
		Dictionary<int, List<ProDropItemInfo>> _dailyTaskBonusBoxItems = 
			new Dictionary<int, List<ProDropItemInfo>>();
		/// <summary>
		/// Reward lists per daily task keyed by (int)DailyTaskType, built once in the same way from
		/// the task types present in DailyTaskInfoList at that moment.
		/// </summary>
		Dictionary<int, List<ProDropItemInfo>> _dailyTaskSingleTaskItems = 
			new Dictionary<int, List<ProDropItemInfo>>();

		#endregion
		/// <summary>
		/// Set by SetupForStart; when true, OnLoadResComplete plays one of four welcome voices.
		/// </summary>
		bool _isFromLogIn = false;
		/// <summary>
		/// One-shot request to open the mail list once the view is filled; UpdateDynamicDataToView
		/// clears it before sending the mail request.
		/// </summary>
		bool _isForGettingFirstRechargeGift = false;
		/// <summary>
		/// Starts true so clicks are ignored until loading and the opening flows finish. The click
		/// handlers here, apart from the two SDK forwarders, return early while it is true; it is
		/// set before each network request and cleared in that request's onStop, and the user guide
		/// start and end callbacks set and clear it too.
		/// </summary>
		bool _blockUIInput = true;

		/// <summary>
		/// One-shot action run by OnUserGuideEnd, which invokes it and then nulls it; each launched
		/// guide adds a handler that pauses the UserGuideUITask. OnPause and OnStop drop any
		/// pending handler.
		/// </summary>
		private event Action eventOnUserGuideEnd;


		/// <summary>
		/// Passes the type name as the task name and 2 as the stack size to the base Task.
		/// </summary>
		public MainSceneUITask() : base( typeof(MainSceneUITask).Name, 2 /*StackSize*/)
		{
		}

		/// <summary>
		/// Call before the task starts: records whether this entry follows login, which controls
		/// the welcome voice, and cancels any pending first recharge mail request.
		/// </summary>
		public void SetupForStart(bool isFromLogin = false)
		{
			_isFromLogIn = isFromLogin;
			_isForGettingFirstRechargeGift = false;
		}

		/// <summary>
		/// Alternative setup for entry from the first recharge gift mail: no welcome voice, and
		/// UpdateDynamicDataToView opens the mail list after filling the view.
		/// </summary>
		public void SetupForStartFromGettingFirstRechargeMail()
		{
            _isFromLogIn = false;
			_isForGettingFirstRechargeGift = true;
		}

		protected override bool OnStart()
		{
			Debug.Log("MainSceneUITask::OnStart");
			if( ReturnToLoginNow )
			{
				Debug.Log("MainSceneUITask::OnStart    ReturnToLoginNow");
				ReturnToLoginNow = false;//login回来后置false，否则以后进入主界面时会直接返回登录
				LoginTask.ReturnToLogin();
				return false;
			}

			// The loading overlay stays up until OnLoadResComplete hides it.
			UITaskManager.Instance.ShowLoading( true );

			// The talk timing constants must be read before ResetTalkRangTimeToDelayTime runs
			// below, because the reset copies characterTalkDurationTime into the talk timer.
			nextBroadcastDelayUpdateTime = LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.TitleAdvertiseTextDelayTime ).Value;
			characterTalkProbability = LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.CharacterTalkProbability ).Value;
			characterTalkPeriod = LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.CharacterTalkDelayTime ).Value / 1000f;
			characterTalkDurationTime = LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.CharacterTalkDurationTime ).Value / 1000f;

			// Input stays blocked through the asynchronous loads; UpdateDynamicDataToView decides
			// when to clear it.
			_blockUIInput = true;
			// Starts the layer loads and the card resource load; both report back through
			// callbacks, and OnStart returns before either finishes.
			StartLoadRes();

			// For character talking.
			ResetTalkRangTimeToDelayTime();

		//	SDK显示平台悬浮球
			SDKManager.instance.ShowSDKToolbar (true);

			return true;
		}
		
		protected override void OnStop()
		{
			Debug.Log("MainSceneUITask::OnStop");

			AudioManager.Instance.StopBackGroundMusic();

			// These unsubscriptions mirror the subscriptions in OnLoadResComplete; without them
			// the player context events would keep invoking this stopped task's handlers.
			if( GameClient.instance.playerContext != null )
			{
				GameClient.instance.playerContext.EventOnDailyTaskInfoAck -= OnPlayerContextDailyTaskInfoAck;
				GameClient.instance.playerContext.EventOnDailyTaskBonusBoxAck -= OnDailyTaskBonusBoxAck;
				GameClient.instance.playerContext.EventOnTimeRewardNumberNtf -= OnTimeRewardNumberNtf;
				GameClient.instance.playerContext.EventOnPlayerInfoUpdate -= UpdatePlayerInfo;
				GameClient.instance.playerContext.EventOnNewMailReceiveNtf -= UpdateNewEventTagForMail;
				GameClient.instance.playerContext.EventOnMailStateUpdate -= UpdateNewEventTagForMail;
				GameClient.instance.playerContext.EventOnChatStateUpdate -= UpdateNewEventTagForChatLog;
			}

			// Clearing and nulling the controller makes OnLoadResComplete look the controllers up
			// and subscribe again on the next start.
			if (_mainSceneUICtrl != null) 
			{
				_mainSceneUICtrl.ClearContext();
				_mainSceneUICtrl = null;
			}

			if( _dailyTaskUICtrl != null )
			{
				_dailyTaskUICtrl.ClearContext();
				_dailyTaskUICtrl = null;
			}

			//释放加载的场景
			SceneManager sceneMgr = SceneManager.instance;
			// _bgLayer is assigned only in StartLoadRes, so a null value means the layers were
			// never created, as when OnStart returned early for ReturnToLoginNow.
			if (_bgLayer != null)
			{
				sceneMgr.DestroyLayer(_bgLayer);
				sceneMgr.DestroyLayer(_characterShowLayer);
				sceneMgr.DestroyLayer(_mainSceneUILayer);
				sceneMgr.DestroyLayer(_playerInfoUILayer);
				sceneMgr.DestroyLayer(_dailyTaskUILayer);
				sceneMgr.DestroyLayer(_renameUILayer);
			}

			eventOnUserGuideEnd = null;
		}

		protected override bool OnResume()
		{
			Debug.Log("MainSceneUITask::OnResume");

			// Presetting the talk timer and zeroing the scroll duration makes the next talk roll
			// come after characterTalkPeriod and the next broadcast after just the configured
			// delay.
			ResetTalkRangTimeToDelayTime();
			broadcastScrollDuration = 0;
		
			PMCommonUtility.PlayBackgroundMusicWithID("MainBG");

			// When the battle team changed while paused, the card sprites and models are rebuilt;
			// OnDynamicResLoadFinished then finds the layers already loaded and calls
			// OnLoadResComplete, which pushes the layers and refreshes the view, so this path
			// returns without pushing them here.
			if(NeedReloadDynamicRes())
			{
				_blockUIInput = true;
				StartLoadDynamicRes();
				return true;
			}

			// Same four layers, in the same order, as OnLoadResComplete; player info and rename
			// stay off until their buttons push them.
			SceneManager.instance.PushStack(_bgLayer);
			SceneManager.instance.PushStack(_characterShowLayer);
			SceneManager.instance.PushStack(_mainSceneUILayer);
            SceneManager.instance.PushStack(_dailyTaskUILayer);
            // The refresh picks up any player data that changed while another task was in front.
            UpdateDynamicDataToView();

			return true;
		}
		
		protected override void OnPause()
		{
			Debug.Log("MainSceneUITask::OnPause");

            // Clearing the advertise text and hiding the talk bubble leaves neither half-shown
            // when the main scene comes back.
            _mainSceneUICtrl.SetTitleAdvertiseText(string.Empty);
            _mainSceneUICtrl.ActiveCharacterTalkText(false);

			// All six layers are removed, including player info and rename if they were open, so
			// resuming returns to the plain main scene.
			SceneManager.instance.RemoveFromStack(_bgLayer);
			SceneManager.instance.RemoveFromStack(_characterShowLayer);
			SceneManager.instance.RemoveFromStack(_mainSceneUILayer);
			SceneManager.instance.RemoveFromStack(_playerInfoUILayer);
			SceneManager.instance.RemoveFromStack(_dailyTaskUILayer);
			SceneManager.instance.RemoveFromStack(_renameUILayer);

			// Drops any pending guide-end action, so OnUserGuideEnd after a resume will not run
			// it.
			eventOnUserGuideEnd = null;
		}

		private void OnLoadResComplete()
		{
			Debug.Log("MainSceneUITask::OnLoadResComplete");

			// Reached from either load callback once CheckLoadResComplete passes; the four base
			// layers are pushed in the same order OnResume uses.
			UITaskManager.Instance.ShowLoading( false );

			SceneManager sceneMgr = SceneManager.instance;
			sceneMgr.PushStack(_bgLayer);
			sceneMgr.PushStack(_characterShowLayer);
			sceneMgr.PushStack(_mainSceneUILayer);
			sceneMgr.PushStack(_dailyTaskUILayer);

			// Lookup and event wiring run only while the controllers are missing, so a reload
			// started from OnResume reuses them without adding handlers a second time.
			if (_charShowCtrl == null || _mainSceneUICtrl == null) 
			{
				// Passing true includes inactive children; the first match is used, and a missing
				// controller throws because every later step dereferences these fields.
				CharacterShowController[] showControllers = _characterShowLayer.GetComponentsInChildren<CharacterShowController>(true);
				if( showControllers.Length == 0 )
				{
					throw new Exception("CharacterShowController can not find");
				}
				_charShowCtrl = showControllers[0];

				MainSceneUIController[] mainSceneUICtrls = _mainSceneUILayer.GetComponentsInChildren<MainSceneUIController>(true);
				if( mainSceneUICtrls.Length == 0 )
				{
					throw new Exception("MainSceneUIController can not find");
				}
				_mainSceneUICtrl = mainSceneUICtrls[0];

				PlayerInfoUIController[] playerInfoUICtrls = _playerInfoUILayer.GetComponentsInChildren<PlayerInfoUIController>(true);
				if( playerInfoUICtrls.Length == 0 )
				{
					Debug.LogError("PlayerInfoUIController can not find");
					throw new Exception("PlayerInfoUIController can not find");
				}
				_playerInfoUICtrl = playerInfoUICtrls[0];

				DailyTaskListUIController[] dailyTaskUICtrls = _dailyTaskUILayer.GetComponentsInChildren<DailyTaskListUIController>(true);
				if( dailyTaskUICtrls.Length == 0 )
				{
					Debug.LogError("DailyTaskListUIController can not find");
					throw new Exception("DailyTaskListUIController can not find");
				}
				_dailyTaskUICtrl = dailyTaskUICtrls[0];
				// The daily task list starts hidden; OnDailyButtonClick shows it and its close
				// button hides it.
				_dailyTaskUICtrl.ShowDailyTaskListUI(false);

                // The rename controller is found the same way, but its buttons are wired only when
                // the rename layer is opened.
                RenameUIController[] reNameTaskUICtrls = _renameUILayer.GetComponentsInChildren<RenameUIController>(true);
			    if( reNameTaskUICtrls.Length == 0 )
			    {
			        Debug.LogError("DailyTaskListUIController can not find");
			        throw new Exception("DailyTaskListUIController can not find");
			     }
			    _reNameTaskUICtrl = reNameTaskUICtrls[0];
				
				_mainSceneUICtrl.EventOnPVEButtonClick += OnPVEButtonClick;
				_mainSceneUICtrl.EventOnSettingsButtonClick += OnSettingsButtonClick;
				_mainSceneUICtrl.EventOnPlayerInfoButtonClick += OnPlayerInfoButtonClick;
				_mainSceneUICtrl.EventOnGoldMoneyButtonClick += OnGoldMoneyButtonClick;
				_mainSceneUICtrl.EventOnPVPButtonClick += OnPVPButtonClick;
				_mainSceneUICtrl.EventOnPVEExButtonClick += OnPVEExButtonClick;
				_mainSceneUICtrl.EventOnPackageButtonClick += OnPackageButtonClick;
				_mainSceneUICtrl.EventOnMallButtonClick += OnMallButtonClick;
				_mainSceneUICtrl.EventOnMailButtonClick += OnMailButtonClick;
				_mainSceneUICtrl.EventOnKongfuButtonClick += OnKongfuButtonClick;
				_mainSceneUICtrl.EventOnExplodeButtonClick += OnDecomposeButtonClick;
				_mainSceneUICtrl.EventOnEquipmentButtonClick += OnEquipmentButtonClick;
				_mainSceneUICtrl.EventOnDailyButtonClick += OnDailyButtonClick;
				_mainSceneUICtrl.EventOnCharacterButtonClick += OnCardListButtonClick;
				_mainSceneUICtrl.EventOnHandBookButtonClick += OnGalleryButtonClick;
				_mainSceneUICtrl.EventOnChatButtonClick += OnChatButtonClick;
				// Drag and press on the character area go straight to the character show
				// controller, without the _blockUIInput check that this task's own handlers make.
				_mainSceneUICtrl.EventOnCharacterShowDrag += _charShowCtrl.OnCharacterDrag;
				_mainSceneUICtrl.EventOnCharacterShowPress += _charShowCtrl.OnCharacterShowPress;
				_mainSceneUICtrl.EventOnCardClick += OnCardSpriteClick;
				_mainSceneUICtrl.EventOnCharacterShowClick += OnCharacterShowClick;
				_mainSceneUICtrl.EventOnCharacterRewardButtonClick += OnCharacterRewardButtonClick;
				_mainSceneUICtrl.EventOnActivityButtonClick += OnActivityButtonClick;
				_mainSceneUICtrl.EventOnFormationButtonClick += OnFormationButtonClick;
				_mainSceneUICtrl.EventOnSignInyButtonClick += OnSignInButtonClick;
				_mainSceneUICtrl.EventOnFirstRechargeButtonClick += OnFirstRechargeButtonClick;
				_mainSceneUICtrl.EventOnDaoChangButtonClick += OnDaoChangButtonClick;

				_dailyTaskUICtrl.EventOnButtonCloseClick += OnDailyTaskUICloseButtonClick;
				_dailyTaskUICtrl.EventOnBonusBoxClick += OnDailyTaskUIBonusBoxButtonClick;

				// These player context subscriptions are the ones OnStop removes.
				GameClient.instance.playerContext.EventOnDailyTaskInfoAck += OnPlayerContextDailyTaskInfoAck;
				GameClient.instance.playerContext.EventOnDailyTaskBonusBoxAck += OnDailyTaskBonusBoxAck;
				GameClient.instance.playerContext.EventOnTimeRewardNumberNtf += OnTimeRewardNumberNtf;

				GameClient.instance.playerContext.EventOnPlayerInfoUpdate += UpdatePlayerInfo;
				GameClient.instance.playerContext.EventOnNewMailReceiveNtf += UpdateNewEventTagForMail;
				GameClient.instance.playerContext.EventOnMailStateUpdate += UpdateNewEventTagForMail;
				GameClient.instance.playerContext.EventOnChatStateUpdate += UpdateNewEventTagForChatLog;
			
			}

			UpdateDynamicDataToView();
			PMCommonUtility.PlayBackgroundMusicWithID("MainBG");

			// Next(4) returns 0 to 3, so each of the four welcome sound ids is picked with equal
			// chance.
			if(_isFromLogIn)
			{
				string[] welcomeSound =
				{
					"WelcomeVoice1",
					"WelcomeVoice2",
					"WelcomeVoice3",
					"WelcomeVoice4"
				};

				string sound = welcomeSound[ThreadSafeRandom.ThisThreadsRandom.Next(welcomeSound.Length)];
				PMCommonUtility.PlaySoundWithID(sound);
			}
		}

		/// <summary>
		/// True only when the six layers and the dynamic card resources have all loaded.
		/// </summary>
		private bool CheckLoadResComplete()
		{
			// Called after every layer event and after the card load; whichever finishes last sees
			// all flags true and triggers OnLoadResComplete, regardless of completion order.
			return _bgLayer.isLoaded &&  _mainSceneUILayer.isLoaded 
				&& _characterShowLayer.isLoaded && _cardSpriteLoadFinished && _playerInfoUILayer.isLoaded
				&& _dailyTaskUILayer.isLoaded && _renameUILayer.isLoaded;
		}

		/// <summary>
		/// Pushes the player context into the main view, then decides in order whether to start the
		/// new player story, a user guide, the login announcement or the first recharge mail
		/// request; these branches also decide when _blockUIInput is cleared. Called after loading,
		/// on resume, after a time reward claim and on a time reward count notice.
		/// </summary>
		void UpdateDynamicDataToView()
		{
			PlayerContext playerCtx = GameClient.instance.playerContext;

			// Reward tips are hidden first and re-activated only for slots in the reward list
			// below.
			_mainSceneUICtrl.HideRewardTip();
			_mainSceneUICtrl.ActiveRewardButton( false );

			// With TimeRewardCount 2 and four team cards this might give [3, 0]; that list is kept
			// until claims empty it, and is also stored on the player context as
			// TimeRewardIndexList.
			if (RewardIndexListCache.Count <= 0)
			{
				RewardIndexListCache = GetRewardList();
			}

			List<int> rewardIndexList = RewardIndexListCache;
			GameClient.instance.playerContext.TimeRewardIndexList = rewardIndexList;

			_mainSceneUICtrl.SetVIPLevel(GameClient.instance.playerContext.VIPLevel);
			_mainSceneUICtrl.SetMoney(GameClient.instance.playerContext.gameMoney, GameClient.instance.playerContext.goldMoney);

			List<uint> evolutionLevelList = new List<uint>();

			// Slot 0 is read without a null check and drawn with the long picture, so the team
			// needs a card there; slots 1 to BattleTeamFightingCount - 1 use icons and hide their
			// icon when empty.
			ClientCardInfo cardInfo = playerCtx.GetCardInfoByBattleTeamIndex(0);

			UIAtlas atlas = _longSprites[cardInfo.CardId].atlas;

			_mainSceneUICtrl.SetCardSprite(0, atlas, _longSprites[cardInfo.CardId].spriteName);
			_mainSceneUICtrl.SetEvolution(0, cardInfo.EvolutionLevel);
			_mainSceneUICtrl.SetOverflyLevel(0, cardInfo.OverFlyLevel);

			if (rewardIndexList.Contains(0)) 
			{
				_mainSceneUICtrl.ActiveRewardTip (0);
			}

			evolutionLevelList.Add(cardInfo.EvolutionLevel);

			for (int i = 1;i < ConstDefine.BattleTeamFightingCount; ++i)
			{
				cardInfo = playerCtx.GetCardInfoByBattleTeamIndex(i);

				if (cardInfo != null)
				{
					_mainSceneUICtrl.SetCardSprite(i, _iconSprites[cardInfo.CardId].atlas, _iconSprites[cardInfo.CardId].spriteName);
					_mainSceneUICtrl.SetEvolution(i, cardInfo.EvolutionLevel);
					_mainSceneUICtrl.SetOverflyLevel(i, cardInfo.OverFlyLevel);
					
					if (rewardIndexList.Contains(i)) 
					{
						_mainSceneUICtrl.ActiveRewardTip (i);
					}

					evolutionLevelList.Add(cardInfo.EvolutionLevel);
				}
				else
				{
					_mainSceneUICtrl.cardIcons[i].gameObject.SetActive( false );
				}
	        }

			// The talk card, the shown model and the show controller's card all come from
			// CurrentSelectCardIndex, so a selection kept in the player context survives the
			// refresh.
			CurrentClientCardInfo = GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(GameClient.instance.playerContext.CurrentSelectCardIndex);
			// The model dictionary is handed over before ShowCharacter asks for the selected
			// card's BodyModelRes.
			_charShowCtrl.Init(_cardModles);
			_charShowCtrl.ShowCharacter(playerCtx.GetCardInfoByBattleTeamIndex(playerCtx.CurrentSelectCardIndex).ConfAvatarInfo.BodyModelRes);
			_charShowCtrl.CurrentClientCardInfo = playerCtx.GetCardInfoByBattleTeamIndex(playerCtx.CurrentSelectCardIndex);

			_mainSceneUICtrl.SetCardSelected(playerCtx.CurrentSelectCardIndex, false);

			_mainSceneUICtrl.SetLevel(playerCtx.bjLevel);
			_mainSceneUICtrl.SetBJName(playerCtx.bjName);
			_mainSceneUICtrl.SetEnergy(playerCtx.energy, playerCtx.energyMax);
			_mainSceneUICtrl.SetStrangth(playerCtx.strength, playerCtx.strengthMax);
			_mainSceneUICtrl.SetExp(playerCtx.bjExp, playerCtx.bjLevelUpExp);
			_mainSceneUICtrl.SetFightPower(playerCtx.fightPower);

			// Rebuilds the daily task rows with their icon sprites and hooks each row's award and
			// go-to buttons to this task.
			_dailyTaskUICtrl.UpdateDailyTaskListUI(_taskIconSprites);
			foreach (DailyTaskListItemController item in _dailyTaskUICtrl.itemList)
			{
				item.EventOnTaskItemGetAwardButtonClick += OnDailyTaskListItemGetAwardButtonClick;
				item.EventOnTaskItemGoToButtonClick += OnDailyTaskListItemGoToButtonClick;
			}

			bool needNewUserGuide = false;
			// A brand new player is detected by guide step 0, level 1 and zero experience
			// together; if any of them differs, the new player story is skipped.
			needNewUserGuide = (GameClient.instance.playerContext.UserGuideCurrStep == 0) &&
				(GameClient.instance.playerContext.bjLevel == 1) && (GameClient.instance.playerContext.bjExp == 0);

			if( needNewUserGuide ) 
			{
				// While CardSelectOneInThreeFlag is false, story 301 plays; when it ends this task
				// pauses and CardSelectUITask runs with a callback that resumes it, and OnResume
				// then reloads card resources if the team timestamp moved.
				if (!GameClient.instance.playerContext.CardSelectOneInThreeFlag) 
				{
					// show storyborad before bling. if bling complete. will lanuch user card select task
					_blockUIInput = true;
					StoryBoardTask storyBoardTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof( StoryBoardTask ).Name, 
						delegate(StoryBoardTask newTask){
							newTask.SetupForStart(_storyBoardIdBeforeCardSelect);
						});

					storyBoardTask.OnStoryEndEvent += delegate()
					{
						// Pausing first takes the main scene layers off the stack before the card
						// select task starts.
						Pause();
						
						UITaskManager.Instance.StartUITask<CardSelectUITask>( typeof( CardSelectUITask ).Name, delegate (CardSelectUITask newTask) {
							newTask.SetupForStart(delegate( ) { Resume(); });
						});
					};
                }
			    else
			    {
                    // show storyboard after bling. if this storyboard complete. will jump to rename task. if rename complete. again jump to story back
                    _blockUIInput = true;
			        // With the flag set, story 401 plays and its end overlays the player info and
			        // rename layers in UserGuide mode; input is released only then so a name can
			        // be typed, and OnRenameUIConfirmButtonClick continues the flow.
			        StoryBoardTask storyBoardTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name,
			                                                                                           delegate (StoryBoardTask newTask) {
			                                                                                               newTask.SetupForStart(_storyBoardIdBeforeCreateName);
			                                                                                           });

			        storyBoardTask.OnStoryEndEvent += delegate()
			                                          {
			                                              SceneManager.instance.PushStack( _playerInfoUILayer );
                                                          SceneManager.instance.PushStack(_renameUILayer);
                                                          // UserGuide mode skips the rename item check and the
                                                          // success tip in OnRenameUIConfirmButtonClick.
                                                          _reNameTaskUICtrl.SetMode("UserGuide");
                                                          _reNameTaskUICtrl.EventOnConfirmButtonClick += OnRenameUIConfirmButtonClick;
                                                          _reNameTaskUICtrl.EventOnRandomReNameButtonClick += OnRandomReNameButtonClick;

                                                          _blockUIInput = false;
			                                          };
                }
			}

			// Looks up the guide configured for this task's location; one activated by UI loading
			// starts now, with callbacks that block input while it runs and release it at its end.
			ConfUserGuideData userGuide = UserGuideUITask.QueryUserGuide(
				UserGuideUITask.GetLocationByUITaskName(typeof(MainSceneUITask).Name));

			if( userGuide != null && userGuide.IsActivateByUILoading ) {

				UserGuideUITask.LaunchUserGuide(
					userGuide, null,
					delegate() {  _blockUIInput = true; }, 
					delegate() { _blockUIInput = false; });

				// The next OnUserGuideEnd, reached from most clicks, pauses the guide UI task
				// once.
				eventOnUserGuideEnd += delegate() {
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			} 
			else if (!needNewUserGuide && GameClient.instance.playerContext.canShowAnnouncement)
			{
				// Announcements are considered only when no new player story runs and the context
				// still allows them; input stays blocked until the announcement closes.
				_blockUIInput = true;
				// With no announcement entries, input is unblocked and no announcement is shown.
				// The new-tag, first recharge and dao chang updates below still run.
				if (GameClient.instance.playerContext.proLoginAnnouncementInfo.Count <= 0)
				{
					_blockUIInput = false;
				}
				else
				{
					UITaskManager.Instance.StartUITask<AnnouncementUITask>(typeof(AnnouncementUITask).Name,
					                                                       delegate (AnnouncementUITask task) {
						task.SetupForStart( delegate() 
						                   {
							// Clearing canShowAnnouncement keeps the announcement from showing
							// again on later refreshes of this view.
							GameClient.instance.playerContext.canShowAnnouncement = false;
							_blockUIInput = false;
						});
					});
				}
			}

			// Tags are refreshed after the flows above so each button shows its current new state.
			UpdateNewEventTag();

			// update first recharge button state.
			_mainSceneUICtrl.SetFirstRechargeButtonValid(GameClient.instance.playerContext.IsNextRechargeFirstRecharge);

			// EventOnStop to startbonuspage
			if (_isForGettingFirstRechargeGift)
			{
				// Cleared before the request so later refreshes, such as on resume, do not send it
				// again.
				_isForGettingFirstRechargeGift = false;
				// Input is still blocked from OnStart here; the request's onStop releases it and,
				// on success, overlays the mail list without pausing this task.
				MailBriefInfoListReqNetTask task = new MailBriefInfoListReqNetTask();
				task.onStop += delegate(Task obj) {
					
					_blockUIInput = false;
					MailBriefInfoListReqNetTask returnTask = obj as MailBriefInfoListReqNetTask;
					if (returnTask.isSuccess)
					{
						UITaskManager.Instance.StartUITask<MailListUITask>( typeof(MailListUITask).Name, null);
					}
					else if(returnTask.isRelogin)
					{
						TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );    
					}
					else
					{
						TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );    
					}
				};
				task.Start();

			}
			else if(!needNewUserGuide && !GameClient.instance.playerContext.canShowAnnouncement)
			{
				// Last case of the input rule: no new player story, no first recharge request and
				// no announcement, so clicks are accepted right away.
				_blockUIInput = false;
			}

			// The DaoChang button is shown without a new tag during Fight once application is
			// finished, shown with the new tag during Application while not finished, and hidden
			// otherwise; a finished application during Application hides it.
			ClientDaoChangActivity daoChangInfo = GameClient.instance.playerContext.clientDaoChangInfo;

			bool daochangNeedShow = false;
			bool daochangNewTag = false;
			if(daoChangInfo.ApplicationFinished)
			{
				if(daoChangInfo.State == DaoChangActivityState.Fight)
				{
					daochangNeedShow = true;
					daochangNewTag = false;
				}
			}
			else
			{
				if( daoChangInfo.State == DaoChangActivityState.Application)
				{
					daochangNeedShow = true;
					daochangNewTag = true;
				}
			}

			_mainSceneUICtrl.SetDaoChangButtonValid(daochangNeedShow);
			// The second flag comes from the player context's own new-tag check for this button.
			_mainSceneUICtrl.SetDaoChangButtonState(daochangNewTag, 
				GameClient.instance.playerContext.HasNewTag_MainSceneDaoChangButton());
		}

		/// <summary>
		/// Handler for EventOnPlayerInfoUpdate; it refreshes only the header values and leaves the
		/// card slots and the character model as they are.
		/// </summary>
		void UpdatePlayerInfo()
		{
			PlayerContext playerCtx = GameClient.instance.playerContext;

			_mainSceneUICtrl.SetVIPLevel(playerCtx.VIPLevel);
			_mainSceneUICtrl.SetMoney(playerCtx.gameMoney, playerCtx.goldMoney);

			_mainSceneUICtrl.SetLevel(playerCtx.bjLevel);
			_mainSceneUICtrl.SetBJName(playerCtx.bjName);
			_mainSceneUICtrl.SetEnergy(playerCtx.energy, playerCtx.energyMax);
			_mainSceneUICtrl.SetStrangth(playerCtx.strength, playerCtx.strengthMax);
			_mainSceneUICtrl.SetExp(playerCtx.bjExp, playerCtx.bjLevelUpExp);
			_mainSceneUICtrl.SetFightPower(playerCtx.fightPower);
		}

		/// <summary>
		/// Recomputes every new-event marker from the player context; mail and chat have their own
		/// methods because they are also subscribed to player context events.
		/// </summary>
		void UpdateNewEventTag()
		{
			ActiveNewEventTag(_mainSceneUICtrl.SignInyButton.transform, GameClient.instance.playerContext.HasNewTag_Sigin());
			ActiveNewEventTag(_mainSceneUICtrl.DailyButton.transform, GameClient.instance.playerContext.HasNewTag_dailyTask());
			ActiveNewEventTag(_mainSceneUICtrl.MallButton.transform, GameClient.instance.playerContext.HasNewTag_Mall());
			ActiveNewEventTag(_mainSceneUICtrl.ActivityButton.transform, GameClient.instance.playerContext.HasNewTag_GameActivity());
			ActiveNewEventTag(_mainSceneUICtrl.ExplodeButton.transform, GameClient.instance.playerContext.HasNewTag_Decompose());
			ActiveNewEventTag(_mainSceneUICtrl.PVPButton.transform, GameClient.instance.playerContext.HasNewTag_PVP());
			ActiveNewEventTag(_mainSceneUICtrl.PVEExButton.transform, GameClient.instance.playerContext.HasNewTag_PVEEvent());
			ActiveNewEventTag(_mainSceneUICtrl.FormationButton.transform, GameClient.instance.playerContext.HasNewTag_MainSceneFormationButton());

			UpdateNewEventTagForMail();
			UpdateNewEventTagForChatLog();
		}

		void UpdateNewEventTagForMail()
		{
			ActiveNewEventTag(_mainSceneUICtrl.MailButton.transform, GameClient.instance.playerContext.HasNewTag_Mail());
		}

		/// <summary>
		/// The chat button uses a bubble object rather than a NewEventTag child: Resume shows it
		/// when there is unread chat, Reset clears it.
		/// </summary>
		void UpdateNewEventTagForChatLog()
		{
			bool hasNew = GameClient.instance.playerContext.HasNewTag_ChatLog();
			if (hasNew)
			{
				_mainSceneUICtrl.ChatButtonOpenBubble.Resume();
			}
			else
			{
				_mainSceneUICtrl.ChatButtonOpenBubble.Reset();
			}
		}

		/// <summary>
		/// Transform.Find with a plain name searches only direct children, so the tag must be an
		/// immediate child named NewEventTag; a button without one is left unchanged.
		/// </summary>
		void ActiveNewEventTag(Transform transform, bool hasNew)
		{
			Transform newEventTagTransform = transform.Find("NewEventTag");
			if (newEventTagTransform != null)
			{
				newEventTagTransform.gameObject.SetActive(hasNew);
			}
		}

		/// <summary>
		/// Picks min(TimeRewardCount, fighting team count) distinct slots at random from 0 to count
		/// - 1, retrying duplicates; with a count of 3 and 4 team cards, draws 2, 2, 0, 3 give [2,
		/// 0, 3]. A zero or negative count gives an empty list, and the loop ends because the
		/// target never exceeds the number of distinct indices.
		/// </summary>
		List<int> GetRewardList()
		{
			List<int> cardIndexList = new List<int>();
			PlayerContext playerCtx = GameClient.instance.playerContext;

			while (cardIndexList.Count < playerCtx.TimeRewardCount && 
				cardIndexList.Count < playerCtx.GetBattleTeamFightingCurrCount())
			{
				int index = UnityEngine.Random.Range(0, playerCtx.GetBattleTeamFightingCurrCount());
				if ( !cardIndexList.Contains(index))
				{
					cardIndexList.Add(index);
				}
			}

			return cardIndexList;
		}

		/// <summary>
		/// Fills the player info overlay; the head uses the icon sprite of the slot 0 card, so that
		/// card's atlas must be loaded.
		/// </summary>
		protected void UpdatePlayerInfoUIDynamicDataToView(string param = "")
		{
			PlayerContext playerCtx = GameClient.instance.playerContext;

			UpdatePlayerInfoUIStrengthEnergy(playerCtx);
			_playerInfoUICtrl.SetCharacterHead(_iconSprites[GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(0).CardId]);
			_playerInfoUICtrl.SetEXPValueLabel(playerCtx.bjExp, playerCtx.bjLevelUpExp);
			_playerInfoUICtrl.SetGoldValueLabel(playerCtx.goldMoney);
			_playerInfoUICtrl.SetLevelValueLabel(playerCtx.bjLevel);
			_playerInfoUICtrl.SetMoneyValueLabel(playerCtx.gameMoney);
			_playerInfoUICtrl.SetNameValueLabel(playerCtx.bjName);
			_playerInfoUICtrl.SetVipValueLabel(playerCtx.VIPLevel);
		}

		/// <summary>
		/// OnTick calls this once a second and may do so before OnLoadResComplete has found the
		/// controllers, which the null check covers; it also keeps the main view's energy and
		/// strength bars in step.
		/// </summary>
		private void UpdatePlayerInfoUIStrengthEnergy(PlayerContext playerCtx)
		{
			if (_playerInfoUICtrl == null)
			{
				return;
			}

			_playerInfoUICtrl.SetEnergyNextIncTime(playerCtx.GetEnergyIncTimeDateTime());
			_playerInfoUICtrl.SetEnergyFullTimeLabel(playerCtx.GetEnergyFullTime());
			_playerInfoUICtrl.SetEnergyValueLabel(playerCtx.energy, playerCtx.energyMax);
			_playerInfoUICtrl.SetStrengthNextIncTimeLabel(playerCtx.GetStrengthIncTimeDateTime());
			_playerInfoUICtrl.SetStrengthFullTimeLabel(playerCtx.GetStrengthFullTime());
			_playerInfoUICtrl.SetStrengthValueLabel(playerCtx.strength, playerCtx.strengthMax);

			_mainSceneUICtrl.SetEnergy(playerCtx.energy, playerCtx.energyMax);
			_mainSceneUICtrl.SetStrangth(playerCtx.strength, playerCtx.strengthMax);
		}

		protected override bool OnTick()
		{
			if (Time.time - lastTimeInfoUpdateTime > 1.0f)
			{
				lastTimeInfoUpdateTime = Time.time;
				UpdatePlayerInfoUIStrengthEnergy(GameClient.instance.playerContext);
			}

			lastCharacterChangeAnimationUpdateTime += Time.deltaTime;

			// _charShowCtrl stays null until loading completes; meanwhile no roll is made and the
			// timer keeps growing.
			if (lastCharacterChangeAnimationUpdateTime > (characterTalkPeriod+characterTalkDurationTime) && _charShowCtrl != null )
			{
				lastCharacterChangeAnimationUpdateTime = 0;

				// Range(0, 10000) with int arguments excludes 10000; see characterTalkProbability
				// for the threshold.
				int roll = UnityEngine.Random.Range(0, 10000);

				if (roll > characterTalkProbability)
				{

					// A card with no talk text shows nothing, but the timer was already reset to
					// zero, so the next roll still waits the full period plus duration.
					if (CurrentClientCardInfo != null) 
					{
						string talkText = PlayerContext.GetCardTalkText(CurrentClientCardInfo);
						if (!string.IsNullOrEmpty(talkText) && _mainSceneUICtrl != null)
						{
							_mainSceneUICtrl.SetCharacterTalk(talkText, characterTalkDurationTime);
						}
					}
				}
				else
				{
					// A failed roll presets the timer to the talk duration, so the next roll comes
					// after characterTalkPeriod instead of period plus duration.
					ResetTalkRangTimeToDelayTime();
				}
			}

			broadcastUpdateDateTime += Time.deltaTime;

			if (broadcastUpdateDateTime > (broadcastScrollDuration + nextBroadcastDelayUpdateTime)) 
			{
				broadcastUpdateDateTime = 0;

				if (_mainSceneUICtrl != null) 
				{
				
					// SetTitleAdvertiseText returns how long the text scrolls; a 12 s scroll with
					// a 5 s delay puts the next announcement 17 s later.
					broadcastScrollDuration= _mainSceneUICtrl.SetTitleAdvertiseText(GameClient.instance.playerContext.GetPlayerAnnouncement());
				}
			}
			return true;
		}

		/// <summary>
		/// Used by OnStart, OnResume, a failed talk roll and a tap on the character.
		/// </summary>
		private void ResetTalkRangTimeToDelayTime()
		{
			lastCharacterChangeAnimationUpdateTime = characterTalkDurationTime;
		}

		#region MainSceneUITask functions
		/// <summary>
		/// Each layer is found or created by name with one resource path and watched by
		/// OnLayerLoadFinished; the character show layer is a Scene layer, the others UI layers.
		/// The card resource load starts right after, so both run together.
		/// </summary>
		private void StartLoadRes()
		{
			SceneManager sceneMgr = SceneManager.instance;
			_bgLayer = sceneMgr.FindOrCreateLayer("MainSceneUIBG", ScreenLayerType.UI, 
				new string[]{ResourcePathHelper.GetResPath("MainSceneUIBG")});
			_bgLayer.events += OnLayerLoadFinished;

			_mainSceneUILayer = sceneMgr.FindOrCreateLayer("MainSceneUI", ScreenLayerType.UI, 
				new string[]{ResourcePathHelper.GetResPath("MainSceneUI")});
			_mainSceneUILayer.events += OnLayerLoadFinished;

			_characterShowLayer = sceneMgr.FindOrCreateLayer("MainSceneCharacterShow", ScreenLayerType.Scene, 
				new string[]{ResourcePathHelper.GetResPath("MainSceneCharacterShow")});
			_characterShowLayer.events += OnLayerLoadFinished;

			_playerInfoUILayer = sceneMgr.FindOrCreateLayer("PlayerInfoUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PlayerInfoUI") });
			_playerInfoUILayer.events += OnLayerLoadFinished;

            _renameUILayer = sceneMgr.FindOrCreateLayer("PlayerNameChange", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PlayerNameChange") });
			_renameUILayer.events += OnLayerLoadFinished;

			_dailyTaskUILayer = sceneMgr.FindOrCreateLayer("DailyTaskUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("DailyTaskUI") });
			_dailyTaskUILayer.events += OnLayerLoadFinished;

			StartLoadDynamicRes();
		}

		/// <summary>
		/// Ignores events unless the task is running. A background layer event other than LoadOk
		/// throws; the other layers match only on LoadOk, and each matched layer unsubscribes so it
		/// is handled once. Every event then falls through to the completion check.
		/// </summary>
		private void OnLayerLoadFinished(string layerName, string eventName, string param)
		{
			if (state != TaskState.Running)
			{
				return;
			}

			SceneManager sceneMgr = SceneManager.instance;
			if (layerName == _bgLayer.name)
			{
				if (eventName != ScreenLayerEvent.LoadOk)
				{
					throw new Exception("_bgLayer load fail");
				}

				_bgLayer.events -= OnLayerLoadFinished;
			}
			else if (layerName == _mainSceneUILayer.name && eventName == ScreenLayerEvent.LoadOk)
			{
				if (eventName != ScreenLayerEvent.LoadOk)
				{
					throw new Exception("_mainSceneUILayer load fail");
				}

				_mainSceneUILayer.events -= OnLayerLoadFinished;
			}
			else if (layerName == _characterShowLayer.name && eventName == ScreenLayerEvent.LoadOk)
			{
				if (eventName != ScreenLayerEvent.LoadOk)
				{
					throw new Exception("_characterShowLayer load fail");
				}

				_characterShowLayer.events -= OnLayerLoadFinished;
			}
			else if (layerName == _playerInfoUILayer.name && eventName == ScreenLayerEvent.LoadOk)
			{
				if (eventName != ScreenLayerEvent.LoadOk)
				{
					throw new Exception("_characterShowLayer load fail");
				}

				_playerInfoUILayer.events -= OnLayerLoadFinished;
			}
			else if (layerName == _dailyTaskUILayer.name && eventName == ScreenLayerEvent.LoadOk)
			{
				if (eventName != ScreenLayerEvent.LoadOk)
				{
					throw new Exception("_dailyTaskUIlayer load fail");
				}

				_dailyTaskUILayer.events -= OnLayerLoadFinished;
			}
			else if (layerName == _renameUILayer.name && eventName == ScreenLayerEvent.LoadOk)
			{
				if (eventName != ScreenLayerEvent.LoadOk)
				{
					throw new Exception("_reNameTaskUILayer load fail");
				}

				_renameUILayer.events -= OnLayerLoadFinished;
			}

			// Check whether all screen load ok.
			if (CheckLoadResComplete())
			{
				OnLoadResComplete();
			}
		}

		/// <summary>
		/// Rebuilds the card and daily task resource lists from the current player context and
		/// records the battle team timestamp they match; old model instances are destroyed before
		/// the dictionaries are cleared.
		/// </summary>
		private void StartLoadDynamicRes()
		{
			_cardSpriteLoadFinished = false;
			_lastBattleTeamInfoUpdateTime = GameClient.instance.playerContext.LastBattleTeamInfoUpdateTime;

			_iconSprites.Clear();
			_longSprites.Clear();
			foreach (KeyValuePair<string, GameObject> pair in _cardModles)
			{
				UnityEngine.Object.Destroy(pair.Value);
			}
			_cardModles.Clear();

			_taskIconSprites.Clear();

			// A HashSet, so an atlas shared by several cards or task icons, or a model used by two
			// cards, is requested once.
			HashSet<string> assetPathList = new HashSet<string>();
			// Per team card: the icon atlas, the long picture atlas and the body model path.
			for (int i = 0; i < GameClient.instance.playerContext.battleTeamCardList.Count; ++i)
			{
				ClientCardInfo cardInfo = GameClient.instance.playerContext.battleTeamCardList[i];
				ConfCardPictureInfo conf = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo( cardInfo.ConfCardInfo.CardPictureId );

				SpriteInfo iconSpriteInfo = new SpriteInfo(conf.IconRes);
				_iconSprites[cardInfo.CardId] = iconSpriteInfo;
				assetPathList.Add(iconSpriteInfo.atlasPath);

				SpriteInfo longSpriteInfo = new SpriteInfo(conf.LongPicRes);
				_longSprites[cardInfo.CardId] = longSpriteInfo;
				assetPathList.Add(longSpriteInfo.atlasPath);

				assetPathList.Add(cardInfo.ConfAvatarInfo.BodyModelRes);
			}
			// Per daily task: the icon atlas of its configured SpriteIcon.
			for (int i = 0; i < GameClient.instance.playerContext.DailyTaskInfoList.Count; ++ i)
			{
				DailyTaskType type =
					(DailyTaskType)GameClient.instance.playerContext.DailyTaskInfoList[i].Type;
				ConfDailyTaskInfo confTaskInfo = 
					LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo(type);
				SpriteInfo iconSpriteInfo = new SpriteInfo(confTaskInfo.SpriteIcon);
				
				_taskIconSprites[confTaskInfo.SpriteIcon] = iconSpriteInfo;
				
				if (!assetPathList.Contains(iconSpriteInfo.atlasPath))
				{
					assetPathList.Add(iconSpriteInfo.atlasPath);
				}
			}

			Dictionary<string, UnityEngine.Object> loadedAssets = new Dictionary<string, UnityEngine.Object>();
			// Results arrive in OnDynamicResLoadFinished through onStop, in the loadedAssets
			// dictionary passed here.
			LoadAssetsTask loadTask = new LoadAssetsTask("LoadMainSceneCardRes", assetPathList, loadedAssets);
			loadTask.onStop += OnDynamicResLoadFinished;
		}

		/// <summary>
		/// Assigns the loaded UIAtlas to each sprite entry, instantiates one model per distinct
		/// BodyModelRes, then marks card resources done and checks for full completion; missing or
		/// wrongly typed assets are logged and skipped.
		/// </summary>
		private void OnDynamicResLoadFinished(Task task)
		{
			LoadAssetsTask loadTask = task as LoadAssetsTask;
			if (loadTask == null)
			{
				Debug.LogError("Unexpected task.");
				return;
			}

			// Atlas lookup goes from path to asset, asset to GameObject, GameObject to UIAtlas
			// component; any failing step logs the card id and leaves that atlas null.
			foreach (KeyValuePair<int, SpriteInfo> pair in _iconSprites)
			{
				UnityEngine.Object assetObject;
				bool ret = loadTask.loadedAssets.TryGetValue( 
					pair.Value.atlasPath, out assetObject );
				if (! ret){ Debug.LogError(new object[]{"loadedAssets.TryGetValue fail", pair.Key}); continue;}
				
				GameObject gameObject = assetObject as GameObject;
				if (gameObject == null) { Debug.LogError(new object[]{"Can't get gameobject from asset ", pair.Key}); continue;}

				UIAtlas atlas = gameObject.GetComponent<UIAtlas>();
				if (atlas == null) { Debug.LogError(new object[]{"Can't get UIAtlas from gameobject ", pair.Key}); continue;}

				pair.Value.atlas = atlas;
			}

			foreach (KeyValuePair<int, SpriteInfo> pair in _longSprites)
			{
				UnityEngine.Object assetObject;
				bool ret = loadTask.loadedAssets.TryGetValue(
					pair.Value.atlasPath, out assetObject);
				if (!ret) { Debug.LogError(new object[] { "loadedAssets.TryGetValue fail", pair.Key }); continue; }

				GameObject gameObject = assetObject as GameObject;
				if (gameObject == null) { Debug.LogError(new object[] { "Can't get gameobject from asset ", pair.Key }); continue; }

				UIAtlas atlas = gameObject.GetComponent<UIAtlas>();
				if (atlas == null) { Debug.LogError(new object[] { "Can't get UIAtlas from gameobject ", pair.Key }); continue; }

				pair.Value.atlas = atlas;
			}

			foreach (ClientCardInfo cardInfo in GameClient.instance.playerContext.battleTeamCardList)
			{
				if (!loadTask.loadedAssets.ContainsKey(cardInfo.ConfAvatarInfo.BodyModelRes))
				{
					Debug.LogError("Can't get asset from loadtask" + cardInfo.ConfAvatarInfo.BodyModelRes);
					continue;
				}

				GameObject asset = loadTask.loadedAssets[cardInfo.ConfAvatarInfo.BodyModelRes] as GameObject;
				if (asset == null)
				{
					Debug.LogError("Can't get gameobject from asset" + cardInfo.ConfAvatarInfo.BodyModelRes);
					continue;
				}

				// A model already instantiated for another card with the same BodyModelRes is
				// reused.
				if (_cardModles.ContainsKey(cardInfo.ConfAvatarInfo.BodyModelRes))
				{
					continue;
				}
				// Instantiate clones the loaded asset; these clones are what StartLoadDynamicRes
				// destroys on the next reload.
				asset = UnityEngine.Object.Instantiate(asset) as GameObject;
				_cardModles[cardInfo.ConfAvatarInfo.BodyModelRes] = asset;
			}
			Debug.Log("Load character model finished." + _cardModles.ToString());

			foreach ( KeyValuePair<string, SpriteInfo> pair in _taskIconSprites )
			{
				UnityEngine.Object assetObject;
				bool ret = loadTask.loadedAssets.TryGetValue( 
					pair.Value.atlasPath, out assetObject );
				if (! ret){ Debug.LogError(new object[]{"loadedAssets.TryGetValue fail", pair.Key}); continue;}
				
				GameObject gameObject = assetObject as GameObject;
				if (gameObject == null) { Debug.LogError(new object[]{"Can't get gameobject from asset ", pair.Key}); continue;}

				UIAtlas atlas = gameObject.GetComponent<UIAtlas>();
				if (atlas == null) { Debug.LogError(new object[]{"Can't get UIAtlas from gameobject ", pair.Key}); continue;}

				pair.Value.atlas = atlas;
			}

			// Set only after all atlases and models are processed, so CheckLoadResComplete cannot
			// pass part way through.
			_cardSpriteLoadFinished = true;

			if (CheckLoadResComplete())
			{
				OnLoadResComplete ();
			}
		}

		/// <summary>
		/// Strictly greater: an unchanged timestamp reuses the loaded resources on resume.
		/// </summary>
		private bool NeedReloadDynamicRes()
		{
			return GameClient.instance.playerContext.LastBattleTeamInfoUpdateTime > _lastBattleTeamInfoUpdateTime;
		}

		/// <summary>
		/// Selects a team slot: records it in the player context, shows that card's model and, when
		/// the card changed, hides the current talk bubble; OnUserGuideEnd runs before the
		/// selection.
		/// </summary>
		public void OnCardSpriteClick(int index)
		{
			PlayerContext playerCtx = GameClient.instance.playerContext;
			if (state != TaskState.Running)
			{
				return;
			}

			if (_blockUIInput)
			{
				return;
			}

             OnUserGuideEnd();

			playerCtx.CurrentSelectCardIndex = index;
			_charShowCtrl.ShowCharacter(playerCtx.GetCardInfoByBattleTeamIndex(index).ConfAvatarInfo.BodyModelRes);

			if (_charShowCtrl.CurrentClientCardInfo != playerCtx.GetCardInfoByBattleTeamIndex(index)) 
			{
				_charShowCtrl.CurrentClientCardInfo = playerCtx.GetCardInfoByBattleTeamIndex(index);
				_mainSceneUICtrl.ActiveCharacterTalkText(false);
			}

			_charShowCtrl.CurrentClientCardInfo = playerCtx.GetCardInfoByBattleTeamIndex(index);
			_mainSceneUICtrl.SetCardSelected(index, true);
		}

		/// <summary>
		/// PVE entry; the daily task go-to also calls it for PVE tasks.
		/// </summary>
		public void OnPVEButtonClick()
		{
			Debug.Log ("MainSceneUITask::OnPVEButtonClick");

			if (_blockUIInput || state != TaskState.Running) {
				return;
			}

			PMCommonUtility.PlaySoundWithID("FunctionButton");

			OnUserGuideEnd();

			EnterPveIntanceUI();
		}

		/// <summary>
		/// The level gate pattern used by several buttons: config gives NeedLevel and
		/// LowerLevelInfo for a function, so with NeedLevel 10 a level 9 player gets the tip and
		/// level 10 passes. Passing pauses this task first so its layers leave the stack.
		/// </summary>
		private void EnterPveIntanceUI()
		{
			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.PveInstance);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}

			// pve intance ui is a advanture map.
			Pause();
			UITaskManager.Instance.StartUITask<PveInstanceTask>( typeof( PveInstanceTask ).Name );
		}

		/// <summary>
		/// Overlays player info without pausing: the controller is cleared, filled, then its close,
		/// gallery, rename and privilege buttons are subscribed; the close handler pops the layer
		/// again.
		/// </summary>
		private void OnPlayerInfoButtonClick()
		{
			Debug.Log("MainSceneUITask::OnPlayerInfoButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			SceneManager.instance.PushStack(_playerInfoUILayer);
			_playerInfoUICtrl.ClearContext();
			UpdatePlayerInfoUIDynamicDataToView();

			_playerInfoUICtrl.EventOnCloseButtonClick += OnPlayerInfoUICloseButtonClick;		
			_playerInfoUICtrl.EventOnGalleryButtonClick += OnGalleryButtonClick;
            _playerInfoUICtrl.EventOnNameChangeButtonClick+= OnNameChangeButtonClick;

			_playerInfoUICtrl.EventOnPrivilegeButtonClick += OnPrivilegeButtonClick;
		}

		/// <summary>
		/// Opens recharge with setup "Recharge", without the sound or OnUserGuideEnd that the other
		/// buttons use.
		/// </summary>
		private void OnGoldMoneyButtonClick()
		{
			Debug.Log("MainSceneUITask::OnGoldMoneyButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			Pause();
			UITaskManager.Instance.StartUITask<RechargeUITask>( typeof( RechargeUITask ).Name, 
				delegate (RechargeUITask uiTask) 
			                                                    {
					uiTask.SetupForStart("Recharge", null);
            });

		}

	    /// <summary>
	    /// Overlays rename in Normal mode, which requires the rename item in
	    /// OnRenameUIConfirmButtonClick; close, confirm and random buttons are wired here.
	    /// </summary>
	    private void OnNameChangeButtonClick()
        {
	        Debug.Log("MainSceneUITask::OnNameChangeButtonClick");
	        if (_blockUIInput || state != TaskState.Running)
	        {
	            return;
	        }

            SceneManager.instance.PushStack(_renameUILayer);
            _reNameTaskUICtrl.SetMode("Normal");
            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            _reNameTaskUICtrl.EventOnCloseButtonClick += OnReNameClose;
            _reNameTaskUICtrl.EventOnConfirmButtonClick += OnRenameUIConfirmButtonClick;
            _reNameTaskUICtrl.EventOnRandomReNameButtonClick += OnRandomReNameButtonClick;
        }

		/// <summary>
		/// Opens the team editor seeded with the slot 0 card's instance id.
		/// </summary>
		private void OnFormationButtonClick()
		{
			Debug.Log("MainSceneUITask::OnFormationButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			Pause();
			UITaskManager.Instance.StartUITask<BattleTeamUITask>( typeof( BattleTeamUITask ).Name,
				delegate( BattleTeamUITask task )
			{
				ulong currentCardInstanceId = GameClient.instance.playerContext.battleTeamCardList[0].CardInstanceId;
				task.SetupForStartByNormalSelfTeam(currentCardInstanceId);
			});
		}

		/// <summary>
		/// SignIn needs its level, then a sign info request; on success the SignIn UI opens over
		/// this task, and removing before adding UpdateNewEventTag attaches that handler once even
		/// if it was already present.
		/// </summary>
		private void OnSignInButtonClick() 
		{
			Debug.Log("MainSceneUITask::OnSignInyButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.SignIn);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}

			_blockUIInput = true;
			PlayerSignInfoReqNetTask task = new PlayerSignInfoReqNetTask();
			task.onStop += delegate(Task obj) {
				
				_blockUIInput = false;
				PlayerSignInfoReqNetTask returnTask = obj as PlayerSignInfoReqNetTask;
				if (returnTask.isSuccess)
				{
					UITaskManager.Instance.StartUITask<SignInUITask>( typeof( SignInUITask ).Name,
						delegate( SignInUITask signInUITask ) {
						
							signInUITask.EventOnSignInStateUpdate -= UpdateNewEventTag;
							signInUITask.EventOnSignInStateUpdate += UpdateNewEventTag;
						});
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );
				}
					
			};
			task.Start();
		}

		/// <summary>
		/// Tap on the character: restarts the talk timer, refreshes CurrentClientCardInfo, then
		/// plays the celebration and shows the reward button when a time reward is available, or a
		/// regular show animation otherwise; the card's talk sound replaces any sound still
		/// playing.
		/// </summary>
		private void OnCharacterShowClick()
		{
			Debug.Log ("MainSceneUiTask::OnCharacterShowClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			ResetTalkRangTimeToDelayTime ();

			CurrentClientCardInfo = GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex (GameClient.instance.playerContext.CurrentSelectCardIndex);

			if (GameClient.instance.playerContext.CheckTimeReward) 
			{
				_charShowCtrl.ShowCelebrateAnimation();
				_mainSceneUICtrl.ActiveRewardButton(true);
			} 
			else 
			{
				_mainSceneUICtrl.ActiveRewardButton(false);
				_charShowCtrl.CharacterShowAnimation (PlayerContext.GetCardFightProcessType(CurrentClientCardInfo, -1));
			}

			AudioManager.Instance.StopSound ();// stop last explain
			AudioManager.Instance.PlaySound (PlayerContext.GetCardTalkSound(CurrentClientCardInfo));
		}

		/// <summary>
		/// Claims a time reward. On success the items are shown, TimeRewardCount drops by one
		/// locally, the selected slot leaves the reward list and the view refreshes: list [0, 2]
		/// with slot 2 selected becomes [0]. Once the list empties, the next refresh draws new
		/// slots from the reduced count.
		/// </summary>
		private void OnCharacterRewardButtonClick()
		{
			Debug.Log ("MainSceneUiTask::OnCharacterRewardButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			OnUserGuideEnd();

			_blockUIInput = true;
			TimeRewardReqNetTask task = new TimeRewardReqNetTask();
			task.onStop += delegate( Task obj ) 
			{
				_blockUIInput = false;
				TimeRewardReqNetTask returnTask = obj as TimeRewardReqNetTask;
				if (returnTask.isSuccess) 
				{
					UITaskManager.Instance.StartUITask<GetItemUITask>( typeof( GetItemUITask ).Name,
						delegate (GetItemUITask getitemTask) 
					{
						getitemTask.SetupForStart(returnTask.ItemList);
						
					});
					
					GameClient.instance.playerContext.TimeRewardCount = 
						GameClient.instance.playerContext.TimeRewardCount - 1;
					RewardIndexListCache.Remove(GameClient.instance.playerContext.CurrentSelectCardIndex);
					UpdateDynamicDataToView();
				} 
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}
			};
			task.Start();
		}

		/// <summary>
		/// Activity info is fetched first and this task pauses only on success, so a failed request
		/// leaves the main scene in place with a tip.
		/// </summary>
		private void OnActivityButtonClick()
		{
			Debug.Log("MainSceneUiTask::OnActivityButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			_blockUIInput = true;
			GameActivityInfoReqNetTask task = new GameActivityInfoReqNetTask();
			task.onStop += delegate(Task obj) {
		
				_blockUIInput = false;
				GameActivityInfoReqNetTask returnTask = obj as GameActivityInfoReqNetTask;
				if (returnTask.isSuccess)
				{
					Pause();
					UITaskManager.Instance.StartUITask<GameActivityUITask>( typeof( GameActivityUITask ).Name );
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );
				}	
			};
			task.Start();
		}

		/// <summary>
		/// Opens the card list with setup "CardList".
		/// </summary>
		private void OnCardListButtonClick()
		{
			Debug.Log("MainSceneUiTask::OnCardListButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			Pause();
			UITaskManager.Instance.StartUITask<CardListUITask>( typeof( CardListUITask ).Name,
				delegate( CardListUITask task )
			{
				task.SetupForStart("CardList");
			});
		}

		/// <summary>
		/// Hides the daily list and recomputes only the daily button's tag, since claims made in
		/// the list may have changed it.
		/// </summary>
		private void OnDailyTaskUICloseButtonClick()
		{
			Debug.Log("MainSceneUiTask::OnDailyTaskUICloseButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CancelButton");

			OnUserGuideEnd();

			_dailyTaskUICtrl.ShowDailyTaskListUI( false );

			ActiveNewEventTag( _mainSceneUICtrl.DailyButton.transform, GameClient.instance.playerContext.HasNewTag_dailyTask() );
		}

		/// <summary>
		/// Overlays the bonus box reward view for box _idx with that box's current state cast to
		/// byte; the list stays open underneath.
		/// </summary>
		private void OnDailyTaskUIBonusBoxButtonClick(int _idx)
		{
			Debug.Log("MainSceneUiTask::OnDailyTaskUIBonusBoxButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			OnUserGuideEnd();

			UITaskManager.Instance.StartUITask<DailyTaskBonusBoxRewardUITask>( typeof( DailyTaskBonusBoxRewardUITask ).Name,
				delegate( DailyTaskBonusBoxRewardUITask task )
			{
				task.SetupForStart(_idx, (byte)_dailyTaskUICtrl.BonusBoxCtrls[_idx].BoxState);
			});
		}

		/// <summary>
		/// Requests the single task reward for the row's task type and shows the dropped items on
		/// success.
		/// </summary>
		private void OnDailyTaskListItemGetAwardButtonClick(DailyTaskListItemController ctrl)
		{
			Debug.Log("MainSceneUiTask::OnDailyTaskListItemGetAwardButtonClick");
			if(_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			_blockUIInput = true;
			DailyTaskSingleRewardReqNetTask task = new DailyTaskSingleRewardReqNetTask(ctrl.TaskType);
			task.onStop += delegate( Task obj ) 
			{
				_blockUIInput = false;
				DailyTaskSingleRewardReqNetTask returnTask = obj as DailyTaskSingleRewardReqNetTask;
				if (returnTask.isSuccess) 
				{
					UITaskManager.Instance.StartUITask<GetItemUITask>( typeof( GetItemUITask ).Name,
						delegate (GetItemUITask getitemTask) 
						{
							getitemTask.SetupForStart(returnTask.Msg.DropItem);
						});
				} 
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}
			};
			task.Start();
		}

		/// <summary>
		/// Routes a daily task's go-to button to the matching feature. Some cases reuse the main
		/// button handlers, which repeat the input checks and play their own sound; others start a
		/// request or a UI task directly, and the started tasks either resume this one or start a
		/// new MainSceneUITask on return.
		/// </summary>
		private void OnDailyTaskListItemGoToButtonClick(DailyTaskListItemController ctrl)
		{
			Debug.Log("MainSceneUiTask::OnDailyTaskListItemGoToButtonClick");
			if(_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			switch(ctrl.TaskType)
			{
				case DailyTaskType.PVEInstance:
					OnPVEButtonClick();
					break;
				case DailyTaskType.KongfuRob:
					
					// This task pauses; the new KongfuRobUITask is paused inside its setup
					// callback, and its return action starts a new MainSceneUITask rather than
					// resuming this one.
					Pause();
					UITaskManager.Instance.StartUITask<KongfuRobUITask>( typeof( KongfuRobUITask ).Name,
					                                                    delegate( KongfuRobUITask newTask ) {
						
						newTask.Pause();
						newTask.SetupForStartWithNewReturnAction(GameClient.instance.playerContext.clientKongfuFragmentList, 
						                                         GameClient.instance.playerContext.avoidBattleEndTime,
						                                         delegate() {
							                                         				UITaskManager.Instance.StartUITask<MainSceneUITask>( typeof( MainSceneUITask ).Name );
						                                         }	);

						
					});
					break;
				case DailyTaskType.ArenaFight:
					EnterArenaUI();
					break;
				case DailyTaskType.EquipReform:
					{
						Pause();
						UITaskManager.Instance.StartUITask<EquipListUITask>( typeof( EquipListUITask ).Name,
							delegate( EquipListUITask task ) {
								task.SetupForStart("EquipList");
						});
					}
					break;
				case DailyTaskType.CompleteOtherDailyTask:
					Debug.LogError("task not implemented, type: " + ctrl.TaskType);
					break;
				case DailyTaskType.ActiveInstance:
					_blockUIInput = true;

					ActiveInstanceReqNetTask task = new ActiveInstanceReqNetTask();
					task.onStop += delegate( Task obj ) 
					{
						_blockUIInput = false;
						ActiveInstanceReqNetTask returnTask = obj as ActiveInstanceReqNetTask;
						if (returnTask.isSuccess) 
						{
							Pause();

							UITaskManager.Instance.StartUITask<ChuangWangBaoZangUITask>( typeof( ChuangWangBaoZangUITask ).Name,
								delegate (ChuangWangBaoZangUITask uiTask) 
							{
								// The return action pauses the ChuangWangBaoZangUITask and resumes
								// this task.
								uiTask.SetupForStart(returnTask.Msg, delegate( ) { uiTask.Pause(); Resume(); });
							});
						} 
						else if( returnTask.isRelogin )
						{
							TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
						}
						else
						{
							TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
						}
					};
					task.Start();
					break;
				case DailyTaskType.Gacha:
					OnMallButtonClick();
					break;
				case DailyTaskType.JuxianzhuangTask:
					
					{
						_blockUIInput = true;
						
						JuxianzhuangActiveInfoReqNetTask reqTask = new JuxianzhuangActiveInfoReqNetTask();
						reqTask.onStop += delegate( Task obj ) 
						{
							JuxianzhuangActiveInfoReqNetTask returnTask = obj as JuxianzhuangActiveInfoReqNetTask;
							_blockUIInput = false;
							if (returnTask.isSuccess) 
							{
								Pause();
								
								UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>( typeof( JuXianZhuangWeiRenUITask ).Name,
								                                                             delegate (JuXianZhuangWeiRenUITask JuXianZhuangtask) {
									
									// The default activity is used when the response has one,
									// otherwise the dynamic one; isDefaultActive tells the UI
									// which was chosen.
									ProJuxianzhuangActiveInfo activeInfo = returnTask.Msg.DefaultActive == null ? 
										returnTask.Msg.DynamicActive : returnTask.Msg.DefaultActive;
									bool isDefaultActive = returnTask.Msg.DefaultActive == null ? false : true;
									JuXianZhuangtask.SetupForStart(activeInfo, isDefaultActive, delegate(){Resume();});
								});
								
							} 
							else if( returnTask.isRelogin )
							{
								TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
							}
							else
							{
								TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
							}
						};
						reqTask.Start();
					}
					break;
				case DailyTaskType.MessHall:
					OnActivityButtonClick();
					break;
				case DailyTaskType.MoJiaoRuQinTask:
					Debug.LogError("task not implemented, type: " + ctrl.TaskType);
					break;
				case DailyTaskType.Adventure:
					_blockUIInput = true;
					AdventrueInfoReqNetTask infoTask = new AdventrueInfoReqNetTask();
					infoTask.onStop += delegate( Task obj ) 
					{
						AdventrueInfoReqNetTask returnTask = obj as AdventrueInfoReqNetTask;
						_blockUIInput = false;
						if (returnTask.isSuccess) 
						{
							Pause();
							UITaskManager.Instance.StartUITask<AdventureUITask>( typeof( AdventureUITask ).Name,
							                                                    delegate (AdventureUITask returnUIStartTask) {
								returnUIStartTask.SetupForStart( delegate() {Resume();});
							});
						} 
						else if( returnTask.isRelogin )
						{
							TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
						}
						else
						{
							TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
						}
					};
					infoTask.Start();break;
				case DailyTaskType.SFExpress:
					_blockUIInput = true;
					SFExpressInfoNetTask sfTask = new SFExpressInfoNetTask();
					sfTask.onStop += delegate( Task obj ) 
					{
						SFExpressInfoNetTask returnTask = obj as SFExpressInfoNetTask;
						_blockUIInput = false;
						if (returnTask.isSuccess) 
						{
							Pause();
							UITaskManager.Instance.StartUITask<SFExpressageUITask>( typeof( SFExpressageUITask ).Name,
							                                                       delegate (SFExpressageUITask returnUIStartTask) {
								returnUIStartTask.SetupForStart("ExpressageStart", delegate() {returnUIStartTask.Pause();Resume();});
							});

						} 
						else if( returnTask.isRelogin )
						{
							TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
						}
						else
						{
							TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
						}
					};
					sfTask.Start();
					break;
				case DailyTaskType.Invalid:
					Debug.LogError("invalid task type");
					break;
			}
		}

		/// <summary>
		/// Handler for daily task info acks: rebuilds and wires the list rows, and fills the bonus
		/// box and single task reward caches on first use only.
		/// </summary>
		private void OnPlayerContextDailyTaskInfoAck()
		{
			OnUserGuideEnd();

			if (_dailyTaskUICtrl != null && _taskIconSprites != null)
			{
				_dailyTaskUICtrl.UpdateDailyTaskListUI(_taskIconSprites);
			}

			foreach (DailyTaskListItemController item in _dailyTaskUICtrl.itemList)
			{
				item.EventOnTaskItemGetAwardButtonClick += OnDailyTaskListItemGetAwardButtonClick;
				item.EventOnTaskItemGoToButtonClick += OnDailyTaskListItemGoToButtonClick;
			}

			// Exactly three boxes, indices 0 to 2, are read from config.
			if (_dailyTaskBonusBoxItems.Count == 0)
			{
				ConfDailyTaskBonusBox bonusBox0 =
					LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(0);
				List<ProDropItemInfo> bonus0Reward = GetDropItemsFromRewardList(bonusBox0.Reward);
				_dailyTaskBonusBoxItems[0] = bonus0Reward;

				ConfDailyTaskBonusBox bonusBox1 =
					LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(1);
				List<ProDropItemInfo> bonus1Reward = GetDropItemsFromRewardList(bonusBox1.Reward);
				_dailyTaskBonusBoxItems[1] = bonus1Reward;

				ConfDailyTaskBonusBox bonusBox2 =
					LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(2);
				List<ProDropItemInfo> bonus2Reward = GetDropItemsFromRewardList(bonusBox2.Reward);
				_dailyTaskBonusBoxItems[2] = bonus2Reward;
			}

			if (_dailyTaskSingleTaskItems.Count == 0)
			{
				PlayerContext playerCtx = GameClient.instance.playerContext;
				for (int i = 0; i < playerCtx.DailyTaskInfoList.Count; ++i)
				{
					DailyTaskType type =
						(DailyTaskType)GameClient.instance.playerContext.DailyTaskInfoList[i].Type;
					ConfDailyTaskInfo confTaskInfo = 
						LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo(type);
					// Task types without config are skipped and get no cached rewards.
					if (confTaskInfo == null)
					{
						continue;
					}
					List<ProDropItemInfo> taskReward = GetDropItemsFromRewardList(confTaskInfo.Reward);
					_dailyTaskSingleTaskItems[(int)type] = taskReward;
				}
			}
		}

		/// <summary>
		/// Result 0 is the success case; other results leave the box display unchanged.
		/// </summary>
		private void OnDailyTaskBonusBoxAck(DailyTaskBonusBoxAck msg)
		{
			if (msg.Result == 0)
			{
				_dailyTaskUICtrl.UpdateBonusBoxState();
			}
		}

		/// <summary>
		/// The count argument is not read; the refresh takes the current count from the player
		/// context, and only while the task is running.
		/// </summary>
		private void OnTimeRewardNumberNtf(int timeRewardNumber)
		{
			Debug.Log ("MainSceneUITask::OnTimeRewardNumberNtf");

			if (state != TaskState.Running)
			{
				return;
			}
			UpdateDynamicDataToView();
		}

		/// <summary>
		/// Converts config reward rows to drop item records, keeping their order; an empty list
		/// gives an empty result. The overload below does the same for per-task rewards.
		/// </summary>
		private List<ProDropItemInfo> GetDropItemsFromRewardList(
			List<DailyTaskBonusBoxReward> _bonusRewards)
		{
			List<ProDropItemInfo> dropItemInfos = new List<ProDropItemInfo>();

			foreach (DailyTaskBonusBoxReward reward in _bonusRewards)
			{
				ProDropItemInfo item = new ProDropItemInfo();
				item.Id = reward.Id;
				item.Type = (int)reward.Type;
				item.Num = (int)reward.Num;

				dropItemInfos.Add(item);
			}

			return dropItemInfos;
		}

		private List<ProDropItemInfo> GetDropItemsFromRewardList(
			List<DailyTaskInfoReward> _taskRewards)
		{
			List<ProDropItemInfo> dropItemInfos = new List<ProDropItemInfo>();
			
			foreach (DailyTaskInfoReward reward in _taskRewards)
			{
				ProDropItemInfo item = new ProDropItemInfo();
				item.Id = reward.Id;
				item.Type = (int)reward.Type;
				item.Num = (int)reward.Num;
				
				dropItemInfos.Add(item);
			}
			
			return dropItemInfos;
		}

		/// <summary>
		/// Result 0 shows the dropped items; any other result only logs.
		/// </summary>
		private void OnPlayerContextDailyTaskSingleRewardAck(DailyTaskSingleRewardAck _msg)
		{
			if (_msg.Result == 0)
			{
				UITaskManager.Instance.StartUITask<GetItemUITask>( typeof( GetItemUITask ).Name,
					delegate (GetItemUITask getitemTask) 
				                                                  {
					getitemTask.SetupForStart(_msg.DropItem);
				});
			}
			else
			{
				Debug.LogError("DailyTaskSingleRewardAck result error");
			}
		}

		/// <summary>
		/// Shows the daily list after the level gate, then starts the guide configured for the
		/// "DailyTaskUI" location if it activates on UI loading.
		/// </summary>
		private void OnDailyButtonClick()
		{
			Debug.Log ("MainSceneUITask::OnDailyButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.DailyTask);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}

			_dailyTaskUICtrl.ShowDailyTaskListUI( true );

			ConfUserGuideData userGuide = UserGuideUITask.QueryUserGuide( 
				UserGuideUITask.GetLocationByUITaskName("DailyTaskUI"));
			if( userGuide != null && userGuide.IsActivateByUILoading ) {
				
				UserGuideUITask.LaunchUserGuide(
				userGuide, null,
				delegate() {  _blockUIInput = true; }, 
				delegate() { _blockUIInput = false; });
				
				eventOnUserGuideEnd += delegate() {
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			} 

        }



		private void OnEquipmentButtonClick()
		{
			Debug.Log("MainSceneUITask::OnEquipmentButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			Pause();
			UITaskManager.Instance.StartUITask<EquipListUITask>( typeof( EquipListUITask ).Name,
				delegate( EquipListUITask task ) {
					task.SetupForStart("EquipList");
			});

		}

		/// <summary>
		/// The Decompose view, after its own level gate, started with true and "Decompose".
		/// </summary>
		private void OnDecomposeButtonClick()
		{
			Debug.Log("MainSceneUITask::OnDecomposeButtonClick");

			if (_blockUIInput || state != TaskState.Running) {
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.Decompose);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}

			Pause();
			UITaskManager.Instance.StartUITask<DecomposeUITask>( typeof( DecomposeUITask ).Name,
				delegate( DecomposeUITask task ) {
					task.SetupForStart(true, "Decompose");
				});
		}

		/// <summary>
		/// Clears the overlay's context before popping the layer; reopening goes through
		/// OnPlayerInfoButtonClick, which fills and wires it again.
		/// </summary>
		private void OnPlayerInfoUICloseButtonClick()
		{
			Debug.Log("MainSceneUITask::OnPlayerInfoUICloseButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CancelButton");

			OnUserGuideEnd();

			_playerInfoUICtrl.ClearContext();
			SceneManager.instance.RemoveFromStack(_playerInfoUILayer);
		}

        /// <summary>
        /// Pops the rename overlay.
        /// </summary>
        private void OnReNameClose()

        {
            Debug.Log("MainSceneUITask::OnReNameClose");
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(_renameUILayer);
        }

		/// <summary>
		/// Validation order: an empty name returns silently, then the rename item is required
		/// except in UserGuide mode, then the characters must pass the config check. itemNum is
		/// unsigned, so itemNum &lt;= 0 tests for zero items.
		/// </summary>
		private void OnRenameUIConfirmButtonClick(string newName)
		{
			Debug.Log("MainSceneUITask::OnRenameUIConfirmButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			int nameChangeItemID = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.NameChangeItemId).Value;
			uint itemNum = GameClient.instance.playerContext.GetItemCountById(nameChangeItemID);
			if( String.IsNullOrEmpty(newName) )
			{
				return;
			}

			if( itemNum <= 0 && _reNameTaskUICtrl.GetMode() != "UserGuide" )
			{
				TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NeedReNameItem", "NeedReNameItem").Value, TipsType.Error );
				return;
			}
			if( !LogicDataHelper.ConfigDataLoader.NameCharacterValidCheck(newName) )
			{
				TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("IllegalName", "IllegalName").Value, TipsType.Error );
				return;
			}
			// Input stays blocked until the name change request returns; the second argument is
			// true outside UserGuide mode.
			_blockUIInput = true;
			PlayerNameChangeReqNetTask task = new PlayerNameChangeReqNetTask( newName, _reNameTaskUICtrl.GetMode()!= "UserGuide" );
			
			task.onStop += delegate( Task obj ) 
			{
				// Released first so that OnUserGuideChangeNameEnd, which returns while input is
				// blocked, can proceed further down.
				_blockUIInput = false;
				PlayerNameChangeReqNetTask returnTask = obj as PlayerNameChangeReqNetTask;
				
				if(returnTask.isSuccess)
				{
					if (_reNameTaskUICtrl.GetMode() != "UserGuide")
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReNameSucceed", "ReNameSucceed").Value, TipsType.Error);
                    }

                    SceneManager.instance.RemoveFromStack( _renameUILayer );

				    // In UserGuide mode the player info overlay opened after story 401 is popped
				    // as well and the new player flow continues.
				    if (_reNameTaskUICtrl.GetMode() == "UserGuide")
				    {
                        SceneManager.instance.RemoveFromStack(_playerInfoUILayer);
				        OnUserGuideChangeNameEnd();
				        _reNameTaskUICtrl.EventOnRandomReNameButtonClick -= OnRandomReNameButtonClick;
				    }

				    _reNameTaskUICtrl.EventOnCloseButtonClick -= OnReNameClose;
				    _reNameTaskUICtrl.EventOnConfirmButtonClick -= OnRenameUIConfirmButtonClick;

					// The name from the response is stored in the context and shown in both the
					// header and player info.
					GameClient.instance.playerContext.SetBjName(returnTask.NewName);
					_mainSceneUICtrl.SetBJName(returnTask.NewName);
					UpdatePlayerInfoUIDynamicDataToView();
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					// Server result codes: -1 illegal name, -2 repeated name, -3 missing rename
					// item, -4 too long; any other failure shows the generic network tip.
					switch (returnTask.result) 
					{
					case -1:
						TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("IllegalName", "IllegalName").Value, TipsType.Error );	
						break;
					case -2:
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Repetitive", "Repetitive").Value, TipsType.Error);
						break;
					case -3:
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NeedReNameItem", "NeedReNameItem").Value, TipsType.Error);
						break;
					case -4:
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TooLong", "TooLong").Value, TipsType.Error);
						break;
					default:
						TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
						break;
					}
				}
				
			};
			task.Start();
		}

		/// <summary>
		/// Reports the guide step with UserGuideReqNetTask(1); on success it logs a guide event and
		/// plays story 501, whose end triggers the guide condition for a finished name change,
		/// launches this location's loading guide if one is configured and releases input.
		/// </summary>
		private void OnUserGuideChangeNameEnd()
		{
			Debug.Log("MainSceneUITask::OnUserGuideChangeNameEnd");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			UserGuideReqNetTask task = new UserGuideReqNetTask(1);
			task.onStop += delegate( Task obj) 
			{
				UserGuideReqNetTask returnTask = obj as UserGuideReqNetTask;
				if (returnTask.isSuccess)
				{	
					// 创建角色功能引导完成
					DataEyeManger.instance.OnEvent( "UserGuide", "CreatePlayerName" );

					// jump to storybroad task.
					StoryBoardTask afterChangeStoryBroad = UITaskManager.Instance.StartUITask<StoryBoardTask>( typeof( StoryBoardTask ).Name, 
				                                                                                     delegate(StoryBoardTask newTask){
						newTask.SetupForStart(_storyBoardIdAfterCreateName);
					});

					afterChangeStoryBroad.OnStoryEndEvent += delegate() {

						UserGuideUITask.TriggerUserGuide(UserGuideUITask.CreateTriggerCondByChangeNameFinished());
							
							ConfUserGuideData userGuide = UserGuideUITask.QueryUserGuide( 
								UserGuideUITask.GetLocationByUITaskName(typeof(MainSceneUITask).Name));
							if( userGuide != null && userGuide.IsActivateByUILoading ) {
								
								UserGuideUITask.LaunchUserGuide(
									userGuide, null,
									delegate() {  _blockUIInput = true; }, 
									delegate() { _blockUIInput = false; });
								
								eventOnUserGuideEnd += delegate() {
									UITaskManager.Instance.PauseUITask("UserGuideUITask");
								};
							}

							_blockUIInput = false;
					};
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}
				
			};
			task.Start();
		}

		/// <summary>
		/// Fills the rename field with a random name from config.
		/// </summary>
		private void OnRandomReNameButtonClick()
		{
			Debug.Log("MainSceneUITask::OnRandomReNameButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}
			
	        _reNameTaskUICtrl.SetRandomName(LogicDataHelper.ConfigDataLoader.GetRandomName());
		}

		/// <summary>
		/// Gallery needs its level and the gallery info request; on success this task pauses and
		/// the book view opens with the returned cards, kongfu and equipment.
		/// </summary>
		private void OnGalleryButtonClick() 
		{
			Debug.Log("MainSceneUITask::OnGalleryButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();

			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.Gallery);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}
			
			_blockUIInput = true;
			GalleryInfoReqNetTask task = new GalleryInfoReqNetTask();
			task.onStop += delegate(Task obj) {
			
				_blockUIInput = false;
				GalleryInfoReqNetTask returnTask = obj as GalleryInfoReqNetTask;
				if (returnTask.isSuccess)
				{
					Pause();
					
					UITaskManager.Instance.StartUITask<BookUITask>( typeof( BookUITask ).Name,
						delegate (BookUITask bookUITask) {
						bookUITask.SetupForStartForOldUIState(returnTask.Msg.Cards, returnTask.Msg.Kongfu, returnTask.Msg.Equips);
					});
					
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}
					
			};
			task.Start();
		}

		/// <summary>
		/// The chat log opens over this task without pausing and without OnUserGuideEnd.
		/// </summary>
		void OnChatButtonClick()
		{
			Debug.Log("MainSceneUITask::OnGalleryButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			UITaskManager.Instance.StartUITask<ChatLogUITask>( typeof( ChatLogUITask ).Name,
				delegate( ChatLogUITask chatLogUITask ) {
					chatLogUITask.SetupForStart(string.Empty);
			});
		}

		/// <summary>
		/// Recharge view with setup "VIPPrivilege".
		/// </summary>
		private void OnPrivilegeButtonClick()
		{
			Debug.Log("MainSceneUITask::OnPrivilegeButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			Pause();
			UITaskManager.Instance.StartUITask<RechargeUITask>( typeof( RechargeUITask ).Name,
			                                                          delegate (RechargeUITask task) {
				
				task.SetupForStart("VIPPrivilege", null);
			});
		}

		/// <summary>
		/// Both SDK forwarders skip the input and state checks the other handlers make.
		/// </summary>
		public void OnAntiAddictionButtonClick ()
		{
			SDKManager.instance.AntiAddictionQuery();
		}

		public void OnRealNameRegisterButtonClick()
		{
			SDKManager.instance.RealNameRegister ();
		}

		/// <summary>
		/// Kongfu list with setup "KongfuList".
		/// </summary>
		private void OnKongfuButtonClick()
		{
			Debug.Log("MainSceneUITask::OnKongfuButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			Pause();
			UITaskManager.Instance.StartUITask<KongfuListUITask>( typeof( KongfuListUITask ).Name,
				delegate( KongfuListUITask task ) {
					task.SetupForStart("KongfuList");
			});

		}

		/// <summary>
		/// Activity view opened directly on the FirstRecharge activity type.
		/// </summary>
		private void OnFirstRechargeButtonClick()
		{
			Debug.Log("MainSceneUITask::OnFirstRechargeButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			Pause();
			UITaskManager.Instance.StartUITask<GameActivityUITask>( typeof( GameActivityUITask ).Name,
			                                                      delegate (GameActivityUITask task) {

				task.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.FirstRecharge);
			});
			
		}

		/// <summary>
		/// Unlike most handlers, the level gate runs before OnUserGuideEnd, so a rejected click
		/// does not advance the guide. On success the DaoChang view gets the current activity state
		/// and a return action that starts a new MainSceneUITask.
		/// </summary>
		private void OnDaoChangButtonClick()
		{
			Debug.Log("MainSceneUITask::OnDaoChangButtonClick");
			
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");


			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.DaoChang);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}

			OnUserGuideEnd();
			_blockUIInput = true;
			DaoChangInfoReqNetTask task = new DaoChangInfoReqNetTask();
			task.onStop += delegate(Task obj) 
			{
				
				_blockUIInput = false;
				DaoChangInfoReqNetTask returnTask = obj as DaoChangInfoReqNetTask;
				if (returnTask.isSuccess)
				{
					Pause();
					UITaskManager.Instance.StartUITask<DaoChangUITask>( typeof( DaoChangUITask ).Name,delegate (DaoChangUITask uiTask) {
						uiTask.SetupForStart(GameClient.instance.playerContext.clientDaoChangInfo.State,
						                     delegate() {
							UITaskManager.Instance.StartUITask<MainSceneUITask>( typeof( MainSceneUITask ).Name );
						});
					});
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}
				
			};
			task.Start();
		}

		/// <summary>
		/// The mail list is fetched and opened over this task without pausing it.
		/// </summary>
		private void OnMailButtonClick()
		{
			Debug.Log("MainSceneUITask::OnMailButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			_blockUIInput = true;
			MailBriefInfoListReqNetTask task = new MailBriefInfoListReqNetTask();
			task.onStop += delegate(Task obj) {
		
				_blockUIInput = false;
				MailBriefInfoListReqNetTask returnTask = obj as MailBriefInfoListReqNetTask;
				if (returnTask.isSuccess)
				{
					UITaskManager.Instance.StartUITask<MailListUITask>( typeof(MailListUITask).Name, null);
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}			
			};
			task.Start();
		}

		/// <summary>
		/// Mall info is requested only while the context has none; after that the mall opens
		/// directly. Both paths pause this task and open with setup "GambleCharacter".
		/// </summary>
		private void OnMallButtonClick()
		{
			Debug.Log("MainSceneUITask::OnMallButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.MallItem);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}

			if (GameClient.instance.playerContext.MallInfo == null)
			{
				_blockUIInput = true;
				MallInfoReqNetTask task = new MallInfoReqNetTask();
				task.onStop += delegate(Task obj) {
					
					_blockUIInput = false;
					MallInfoReqNetTask returnTask = obj as MallInfoReqNetTask;
					if (returnTask.isSuccess)
					{
						Pause();										
						UITaskManager.Instance.StartUITask<MallUITask>( typeof( MallUITask ).Name,
							delegate (MallUITask uiTask) 
						                                                   {
							uiTask.SetupForStart("GambleCharacter");
						});
					}
					else if( returnTask.isRelogin )
					{
						TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
					}
					else
					{
						TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
					}
					
				};
				task.Start();
			}
			else
			{
				Pause();
				UITaskManager.Instance.StartUITask<MallUITask>( typeof( MallUITask ).Name,
					delegate (MallUITask uiTask) 
					{
						uiTask.SetupForStart("GambleCharacter");
				});
			}
		}

		/// <summary>
		/// Item list opened with true.
		/// </summary>
		private void OnPackageButtonClick()
		{
			Debug.Log("MainSceneUITask::OnPackageButtonClick");
			if (_blockUIInput || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();
			Pause();
            UITaskManager.Instance.StartUITask<ItemListUITask>(typeof(ItemListUITask).Name,
														delegate( ItemListUITask task ){
															task.SetupForStart(true);
													});
		}

		/// <summary>
		/// Event view: level gate on GameEvent, then the same Juxianzhuang activity request that
		/// the daily go-to uses, passing the whole response message to PVEEventUITask.
		/// </summary>
		private void OnPVEExButtonClick()
		{
			Debug.Log ("MainSceneUITask::OnPVEExButtonClick");
			
			if (_blockUIInput || state != TaskState.Running) {
				return;
			}
			
			PMCommonUtility.PlaySoundWithID ("FunctionButton");
			
			OnUserGuideEnd();

			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.GameEvent);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}

			_blockUIInput = true;
			JuxianzhuangActiveInfoReqNetTask task = new JuxianzhuangActiveInfoReqNetTask();
			task.onStop += delegate(Task obj) 
			{
				JuxianzhuangActiveInfoReqNetTask returnTask = obj as JuxianzhuangActiveInfoReqNetTask;
				_blockUIInput = false;
				if (returnTask.isSuccess)
				{
					Pause();
					UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name, delegate (PVEEventUITask startTask) {
						
						startTask.SetupForStart(returnTask.Msg);
					});
					
				} 
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}
			};
			task.Start();
		}


		private void OnPVPButtonClick()
		{
			Debug.Log ("MainSceneUITask::OnPVPButtonClick");

			if (_blockUIInput || state != TaskState.Running) {
				return;
			}

			PMCommonUtility.PlaySoundWithID("FunctionButton");

			OnUserGuideEnd();

			EnterArenaUI();
		}

		/// <summary>
		/// Repeats the input and state check because the daily go-to reaches it without going
		/// through OnPVPButtonClick; on success the arena view opens with the response message.
		/// </summary>
		private void EnterArenaUI()
		{
			Debug.Log ("MainSceneUITask::EnterArenaUI");
			
			if (_blockUIInput || state != TaskState.Running) {
				return;
			}
			
			ConfMainSceneUIFunctionLevelRequirement requirement = 
				LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.Arena);
			if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
			{
				TipsBoxTask.Show(requirement.LowerLevelInfo, TipsType.Error);
				return;
			}
			_blockUIInput = true;
			PVPArenaInfoReqNetTask task = new PVPArenaInfoReqNetTask();
			task.onStop += delegate(Task obj) 
			{
				_blockUIInput = false;
				PVPArenaInfoReqNetTask returnTask = obj as PVPArenaInfoReqNetTask;
				if (returnTask.isSuccess)
				{
					Pause();
					UITaskManager.Instance.StartUITask<PvpArenaUITask>(typeof(PvpArenaUITask).Name,
						delegate (PvpArenaUITask uiTask) {
						uiTask.SetupForStart(returnTask.Msg);
					});
				}
				else if( returnTask.isRelogin )
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error );
				}
				else
				{
					TipsBoxTask.Show( LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsType.Error );	
				}
			};
			task.Start();
		}

		/// <summary>
		/// Settings open over this task without pausing.
		/// </summary>
		private void OnSettingsButtonClick()
		{
			Debug.Log ("MainSceneUITask::OnSetupButtonClick");

			if (_blockUIInput || state != TaskState.Running) {
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			UITaskManager.Instance.StartUITask<SettingsUITask>(typeof(SettingsUITask).Name);
		}

		/// <summary>
		/// Runs and clears any pending guide-end action, then launches this location's guide again
		/// if it activates on UI clicks and queues a new end action; since most click handlers call
		/// this, each click can move the guide one step.
		/// </summary>
		protected void OnUserGuideEnd() 
		{
			if( eventOnUserGuideEnd != null ) 
			{
				eventOnUserGuideEnd();
				eventOnUserGuideEnd = null;
			}

			// 主界面场景、对话框、按钮提示引导
			ConfUserGuideData userGuide = UserGuideUITask.QueryUserGuide( 
				UserGuideUITask.GetLocationByUITaskName(typeof(MainSceneUITask).Name));
			if( userGuide != null && userGuide.IsActivateByUIClicked ) {
				
				UserGuideUITask.LaunchUserGuide(
					userGuide, null,
					delegate() {  _blockUIInput = true; }, 
					delegate() { _blockUIInput = false; });

				eventOnUserGuideEnd += delegate() {
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			} 
		}

		#endregion
}
}

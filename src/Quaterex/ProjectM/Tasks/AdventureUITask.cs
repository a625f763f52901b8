/*
 * Drives the adventure screen: it loads the UI layer, picks which incident panel to show from the
 * player's current adventure state, and turns button clicks into network requests or moves to
 * other UI tasks. Loading runs StartLoadLayerRes, then CollectAllSpriteForLoadDynamicRes adds the
 * one sprite the state needs, then OnLoadResComplete wires controller events once and renders
 * through UpdateDynamicDataToViewImpl. All adventure data is read live from the player context
 * through _adventureInfo. Most click handlers follow one pattern: ignore the click unless running
 * and unblocked, end any pending guide step, block input, start a request, and in its callback
 * unblock and refresh or show a failure tip. A user guide may launch on load or on click, and
 * eventOnUserGuideEnd holds the action that pauses it at the next accepted click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Quaterex;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Overrides the loading-task hooks of UITaskBaseWithLoading with this screen's layer, sprite
    /// list, view update and input handlers.
    /// </summary>
    public class AdventureUITask : UITaskBaseWithLoading
    {
        
        /// <summary>
        /// Optional callback that replaces the default return path. When it is null, the return
        /// button asks the server for data and opens PVEEventUITask instead.
        /// </summary>
        private System.Action _returnAction;
        /// <summary>
        /// Holds the action that pauses the user-guide task. A guide launch adds it, and the next
        /// accepted click runs and clears it in OnUserGuideEnd. Several launches before a click add
        /// several handlers, and all of them run together.
        /// </summary>
        private event System.Action eventOnUserGuideEnd;

        /// <summary>
        /// Used only to make the animation seed in OnIncidentSelectingPathUIPathItemButtonClick.
        /// </summary>
        private System.Random random = new System.Random();

        /// <summary>
        /// The type name becomes the task name. The same string is used later to look up this
        /// screen's user-guide location.
        /// </summary>
        public AdventureUITask() : base(typeof(AdventureUITask).Name)
        {

        }		

        /// <summary>
        /// Only has an effect if called before the task starts. Passing null keeps the default
        /// return behaviour.
        /// </summary>
        public void SetupForStart(System.Action returnAction)
        {
            _returnAction = returnAction;
        }

        protected override void OnStop()
        {
            // Drops any pending guide-pause handler, so a click after a restart does not act on a
            // guide launched earlier.
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override void OnPause()
        {
            // Same clearing on pause, so a resumed task starts with no pending guide handler.
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;

            // Creates or reuses the layer named after the prefab, loading it from the resolved
            // resource path.
            _adventureUILayer = sceneMgr.FindOrCreateLayer("AdventureUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("AdventureUIPrefab") });
            // The base class's load callback is attached to the layer's events, so loading carries
            // on from there.
            _adventureUILayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {

        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Only one sprite is ever requested, chosen by the current state. The view methods
            // later look up the same resource name in _spriteDict.
            ClientAdventrueContext info = GameClient.instance.playerContext.clientAdventrueInfo;
            switch (info.State)
            {
                // These states show no event artwork, so nothing is added.
                case AdventrueState.None:
                case AdventrueState.ChooseRoad:
                case AdventrueState.ExchangeHonour:
                case AdventrueState.CompleteFail:
                case AdventrueState.CompleteSuccess:
                {
                    break;
                }
                case AdventrueState.BeforeFight:
                {
                    // The config of the current event supplies the stand-by art shown before a
                    // fight.
                    ConfAdventrueEventInfo eventInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)info.CurrentEvent);
                    // An empty name means the event has no art. The ContainsKey check stops
                    // Dictionary.Add from throwing on a duplicate key.
                    if (!string.IsNullOrEmpty(eventInfo.BattleStandByRes) && !spriteDict.ContainsKey(eventInfo.BattleStandByRes))
                    {
                        spriteDict.Add(eventInfo.BattleStandByRes, new SpriteInfo(eventInfo.BattleStandByRes));
                    }
                    break;
                }
                case AdventrueState.GetReward:
                {
                    // In the reward state the victory art of the same event is requested.
                    ConfAdventrueEventInfo eventInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)info.CurrentEvent);
                    if (!string.IsNullOrEmpty(eventInfo.BattleVictoryRes) && !spriteDict.ContainsKey(eventInfo.BattleVictoryRes))
                    {
                        spriteDict.Add(eventInfo.BattleVictoryRes, new SpriteInfo(eventInfo.BattleVictoryRes));
                    }
                    break;
                }
                case AdventrueState.FightFail:
                {
                    // After a lost fight the failure art is requested instead.
                    ConfAdventrueEventInfo eventInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)info.CurrentEvent);
                    if (!string.IsNullOrEmpty(eventInfo.BattleFailRes) && !spriteDict.ContainsKey(eventInfo.BattleFailRes))
                    {
                        spriteDict.Add(eventInfo.BattleFailRes, new SpriteInfo(eventInfo.BattleFailRes));
                    }
                    break;
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("AdventureUITask::OnLoadResComplete");
            SceneManager sceneMgr = SceneManager.instance;
            // The layer is pushed onto the scene stack on every load, before the view is filled.
            sceneMgr.PushStack(_adventureUILayer);

            // The controller is found and its events are wired only on the first load. Later loads
            // reuse it, so no handler is subscribed twice.
            if (_baseController == null)
            {
                // Passing true also searches inactive children, so the controller is found even
                // while its object is hidden.
                AdventureUIController[] controllers = _adventureUILayer.GetComponentsInChildren<AdventureUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("AdventureUITask can not find");
                }
                
                // Only the first controller found is used.
                _baseController = controllers[0];

                var commonRoot = _baseController.CommonRoot;
                // Header buttons shared by every state: info, honour inquiry, main screen, return
                // and closing the info panel.
                commonRoot.eventOnInfoButtonClick +=  OnAdventureBaseUIInfoButtonClick;
                commonRoot.eventOnInquireHonourButtonClick += OnAdventureBaseUIInquireHonourButtonClick;
                commonRoot.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                commonRoot.eventOnReturnButtonClick += OnAdventureBaseUIReturnButtonClick;
                commonRoot.eventOnAdventureInfoUICloseButtonClick += OnAdventureBaseUIAdventureInfoUICloseButtonClick;

                var activityLostRoot = _baseController.IncidentRoot.ActivityLostRoot;
                // Each incident panel's buttons go to their own handler below, one subscription
                // per panel.
                activityLostRoot.eventOnRestartAdventureButtonClick += OnIncidentActivityLostUIRestartAdventureButtonClick;

                var activityWinRoot = _baseController.IncidentRoot.ActivityWinRoot;
                activityWinRoot.eventOnRestartAdventureButtonClick += OnIncidentActivityWinUIRestartAdventureButtonClick;

                var battleLostRoot = _baseController.IncidentRoot.BattleLostRoot;
                battleLostRoot.eventOnReselectPathButtonClick += OnIncidentBattleLostUIReselectPathButtonClick;

                var battleWinRoot = _baseController.IncidentRoot.BattleWinRoot;
                battleWinRoot.eventOnContinueAdventureButtonClick += OnIncidentBattleWinUIContinueAdventureButtonClick;

                var initRoot = _baseController.IncidentRoot.InitRoot;
                initRoot.eventOnStartAdventureButtonClick += OnIncidentInitUIStartAdventureButtonClick;

                var preparingFightRoot = _baseController.IncidentRoot.PreparingFightRoot;
                preparingFightRoot.eventOnStartBattleButtonClick += OnIncidentPreparingFightUIStartBattleButtonClick;

                var selectingHonourBufRoot = _baseController.IncidentRoot.SelectingHonourBufRoot;
                selectingHonourBufRoot.eventOnUnselectingHonourBufButtonClick += OnIncidentSelectingHonourBufUnselectingButtonClick;
            }
            // Renders the current state now that the sprites are loaded, then releases input so
            // clicks are accepted.
            UpdateDynamicDataToView(string.Empty);

            UnblockUIInput();
        }

        void UpdateAdventureBaseDataToView()
        {
            // Shows the honour count and the number of rebirths left. It runs on every refresh,
            // whatever the state.
            AdventureUIBaseController commonRoot = _baseController.CommonRoot;
            commonRoot.SetHonourNum(_adventureInfo.Honour);
            commonRoot.SetRebirthNum(_adventureInfo.RebornCountLeftNum);
        }

        void UpdateIncidentActivityLostDataToView()
        {
            AdventureUIIncidentSubActivityLostRootController activityLostRoot = _baseController.IncidentRoot.ActivityLostRoot;
            // Shows the remaining refresh count, the same value the restart handlers check before
            // sending a request.
            activityLostRoot.SetResidueNumber(_adventureInfo.RefreshCountLeftNum);
        }

        void UpdateIncidentActivityWinDataToView()
        {
            AdventureUIIncidentSubActivityWinRootController activityWinRoot = _baseController.IncidentRoot.ActivityWinRoot;
            activityWinRoot.SetResidueNumber(_adventureInfo.RefreshCountLeftNum);
        }

        void UpdateIncidentBattleLostDataToView()
        {
            AdventureUIIncidentSubBattleLostRootController battleLostRoot = _baseController.IncidentRoot.BattleLostRoot;
            // TryGetValue leaves spriteInfo null when the sprite was not collected, so the setter
            // gets null rather than the lookup throwing.
            SpriteInfo spriteInfo = null;
            if (!string.IsNullOrEmpty(_adventureInfo.CurrEventInfo.BattleFailRes))
            {
                _spriteDict.TryGetValue(_adventureInfo.CurrEventInfo.BattleFailRes, out spriteInfo);
            }
            battleLostRoot.SetBattleLoseSprite(spriteInfo);
        }

        void UpdateIncidentBattleWinDataToView()
        {
            AdventureUIIncidentSubBattleWinRootController battleWinRoot = _baseController.IncidentRoot.BattleWinRoot;
            // The win type is false only when FightStar is 0.
            battleWinRoot.SetBattleWinType(_adventureInfo.FightStar != 0);
            // The last argument is the product, so FightHonour 10 with FightStar 3 passes 30.
            battleWinRoot.SetHonourValueInfo(_adventureInfo.FightHonour, _adventureInfo.FightStar, _adventureInfo.RewardHonour, _adventureInfo.FightHonour * _adventureInfo.FightStar);
            battleWinRoot.SetBattleWinInfo(_adventureInfo.CurrEventInfo.Desc);
            SpriteInfo spriteInfo = null;
            if (!string.IsNullOrEmpty(_adventureInfo.CurrEventInfo.BattleVictoryRes))
            {
                _spriteDict.TryGetValue(_adventureInfo.CurrEventInfo.BattleVictoryRes, out spriteInfo);
            }
            battleWinRoot.SetBattleWinSprite(spriteInfo);
        }

        /// <summary>
        /// The init panel takes no data.
        /// </summary>
        void UpdateIncidentInitDataToView()
        {
           
        }

        void UpdateIncidentPreparingFightDataToView()
        {
            // The stand-by sprite is looked up the same way as the battle sprites, and may be
            // null.
            AdventureUIIncidentSubPreparingFightRootController preparingFightRoot = _baseController.IncidentRoot.PreparingFightRoot;
            SpriteInfo spriteInfo = null;
            if (!string.IsNullOrEmpty(_adventureInfo.CurrEventInfo.BattleStandByRes))
            {
                _spriteDict.TryGetValue(_adventureInfo.CurrEventInfo.BattleStandByRes, out spriteInfo);
            }
            preparingFightRoot.SetPreparingFightSprite(spriteInfo);
            // The difficulty shown comes from the current adventure state.
            preparingFightRoot.SetBattleDifficultyLevel(_adventureInfo.PveDifficulty);
        }

        void UpdateIncidentSelectingHonourBufDataToView()
        {
            AdventureUIIncidentSubSelectingHonourBufRootController selectingHonourBufRoot = _baseController.IncidentRoot.SelectingHonourBufRoot;
            // Shows the name of the level the player has reached.
            selectingHonourBufRoot.SetChallengeArrivedPointInfo(_adventureInfo.CurrLevelInfo.Name);

            // Turns each offered buf id into its config in list order, so a view item index
            // matches the index into HonourExchangeBufList that
            // OnIncidentSelectingHonourBufUIBufItemClick reads.
            List<ConfAdventrueHonourBufInfo> honourBufInfoList = new List<ConfAdventrueHonourBufInfo>();
            foreach (int bufId in _adventureInfo.HonourExchangeBufList)
            {
                honourBufInfoList.Add(LogicDataHelper.ConfigDataLoader.GetAdventrueHonourBufInfo(bufId));
            }
            selectingHonourBufRoot.UpdateHonourBufItems(honourBufInfoList, OnIncidentSelectingHonourBufUIBufItemClick);  		 		
        }

        void UpdateIncidentSelectingPathDataToView()
        {
            AdventureUIIncidentSubSelectingPathRootController selectingPathRoot = _baseController.IncidentRoot.SelectingPathRoot;
            // The distance is the special point's ID minus the current level, so ID 15 at level 12
            // gives 3. With no next special point the distance setter is skipped.
            ConfAdventrueLevelInfo nextSpecialPointInfo = _adventureInfo.GetNextSpecialPointInfo();
            if(nextSpecialPointInfo != null)
            {
                selectingPathRoot.SetNextSpecialPointDistance(nextSpecialPointInfo.Name, nextSpecialPointInfo.ID - _adventureInfo.CurrentLevel);
            }
            
            // The item indices passed back to both callbacks index RoadEventList.
            selectingPathRoot.UpdateSelectingPathItems(_adventureInfo.RoadEventList, OnIncidentSelectingPathUIIncidentInfoButtonClick, OnIncidentSelectingPathUIPathItemButtonClick);
        }

        void UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType type)
        {
            AdventureUIXiaoManRootController XiaoManRoot = _baseController.XiaoMan;
            // Sets the XiaoMan picture for the given type.
            XiaoManRoot.SetXiaoManPicByType(type);
        }

        void UpdateWayDataToView()
        {
            AdventureUIWayRootController wayRoot = _baseController.WayRoot;
            // Marks progress along the path from CurrentLevel and reward state from BonusTaken,
            // and sets the special-point click handler on each refresh.
            wayRoot.SetArrivedPoint(_adventureInfo.CurrentLevel);
            wayRoot.SetSpecialPointClickEvent(OnWayUISpecialPointClick);
            wayRoot.SetSpecialPointRewardState(_adventureInfo.BonusTaken, _adventureInfo.CurrentLevel);
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Base data and path progress are shown in every state. The switch then picks one
            // incident panel and fills its data.
            UpdateAdventureBaseDataToView();
            UpdateWayDataToView();

            switch (_adventureInfo.State)
            {
                case AdventrueState.None:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.Init);
                    UpdateIncidentInitDataToView();
                    // Each state sets the panel first, then its data, then the XiaoMan picture for
                    // that state.
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Normal);
                    break;
                }
                case AdventrueState.ChooseRoad:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.SelectingPath);
                    UpdateIncidentSelectingPathDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Normal);
                    break;
                }
                case AdventrueState.BeforeFight:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.PreparingFight);
                    UpdateIncidentPreparingFightDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Frightened);
                    break;
                }
                case AdventrueState.GetReward:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.BattleWin);
                    UpdateIncidentBattleWinDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Happy);
                    break;
                }
                case AdventrueState.FightFail:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.BattleLost);
                    UpdateIncidentBattleLostDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Depressed);
                    break;
                }
                // There is no XiaoMan update here, so the picture from the previous state stays.
                case AdventrueState.ExchangeHonour:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.SelectingHonourBuf);
                    UpdateIncidentSelectingHonourBufDataToView();
                    break;
                }
                case AdventrueState.CompleteFail:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.ActivityLost);
                    UpdateIncidentActivityLostDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Depressed);
                    break;
                }
                case AdventrueState.CompleteSuccess:
                {
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.ActivityWin);
                    UpdateIncidentActivityWinDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Happy);
                    break;
                }
                // An unlisted state leaves the incident panel as it was.
                default:
                    break;
            }
            // The guide lookup uses this task's name as its location. A guide marked to activate
            // on UI loading is launched after every view update.
            var conf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(AdventureUITask).Name));
            if (conf != null && conf.IsActivateByUILoading)//有用户引导进行引导
            {
                // The guide blocks input through the first callback and releases it through the
                // second.
                UserGuideUITask.LaunchUserGuide(conf,
                    null,
                () => {  BlockUIInput();},
                () => {  UnblockUIInput();});
                // The next accepted click pauses the guide task through this handler. Each refresh
                // before a click adds another copy.
                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask");};
            }
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            // Answers true whatever the state. The sprite that CollectAllSpriteForLoadDynamicRes
            // requests changes with the state.
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // Answers false. The matching cache hook UpdateDynamicDataCacheImpl is empty, and data
            // is read live through _adventureInfo.
            return false;
        }

        void OnAdventureBaseUIInfoButtonClick()
        {
            // The guard shared by the handlers: clicks are ignored while the task is not running
            // or input is blocked.
            if(state != TaskState.Running || _blockUIInput)
            {
                return;
            }
            
            PMCommonUtility.PlaySoundWithID("FunctionButton");
			
            // Every accepted click first ends the current guide step, which may also launch a
            // click-activated guide.
            OnUserGuideEnd();
            _baseController.CommonRoot.ShowAdventureInfo();
        }

        void OnAdventureBaseUIInquireHonourButtonClick()
        {
            if(state != TaskState.Running || _blockUIInput)
            {
                return;
            }
			
			OnUserGuideEnd();
            // Gathers the names of the honour bufs the player owns, in list order, for the info
            // list screen. This task is not stopped.
            List<string> honourBufInfoList = new List<string>();
            _adventureInfo.HonourBufList.ForEach(
                elem => {
                    ConfAdventrueHonourBufInfo honourBufInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueHonourBufInfo(elem);
                    honourBufInfoList.Add(honourBufInfo.Name);
                });
            UITaskManager.Instance.StartUITask<InfoListUITask>(typeof(InfoListUITask).Name, (task) => 
            {
                task.SetupForStart(honourBufInfoList);
            });
        }

        void OnAdventureBaseUIReturnButtonClick()
        {
            if(state != TaskState.Running || _blockUIInput)
            {
                return;
            }
            
            PMCommonUtility.PlaySoundWithID("FunctionButton");
            
            OnUserGuideEnd();
            
            // Input is blocked before either path, so a second click cannot start another return.
            BlockUIInput();

            // A caller-supplied action takes precedence: the task stops first, then the action
            // runs.
            if (_returnAction != null)
            {
                Stop();
                _returnAction();
            }
            else
            { 
                // Without an action, the return needs server data before PVEEventUITask can open.
                var reqTask = new JuxianzhuangActiveInfoReqNetTask();
                reqTask.onStop += (Task task) =>
                {
                    JuxianzhuangActiveInfoReqNetTask returnTask = task as JuxianzhuangActiveInfoReqNetTask;
                    // Input is released whatever the outcome, so the screen stays usable after a
                    // failure.
                    UnblockUIInput();

                    if (returnTask.isSuccess)
                    {
                        Stop();
                        UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name, (startTask) =>
                        { 
                            // The reply message is passed to PVEEventUITask's setup.
                            startTask.SetupForStart(returnTask.Msg);
                        });
                    }
                    else if (returnTask.isRelogin)
                    {
                        // A failure that needs a relogin gets its own tip text, and any other
                        // failure gets the generic one.
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                };
                reqTask.Start();
            }
        }

        void OnAdventureBaseUIAdventureInfoUICloseButtonClick()
        {
            if(state != TaskState.Running || _blockUIInput)
            {
                return;
            }
            
            PMCommonUtility.PlaySoundWithID("FunctionButton");
            
            OnUserGuideEnd();
            _baseController.CommonRoot.HideAdventureInfo();
        }

        protected override void OnUIMainUIButtonClick()
        {
            // Checks blocked input first, then state, which gives the same result as the combined
            // guard in the other handlers.
            if(_blockUIInput)
            {
                return;
            }
            
            if (state != TaskState.Running)
            {
                return;
            }
            
            PMCommonUtility.PlaySoundWithID("CancelButton");
            
            OnUserGuideEnd();

            // Stops this task before starting the main scene task.
            Stop();
            //回到主界面
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }

        /// <summary>
        /// Gives the base layer field a name for this screen.
        /// </summary>
        private QuaterexScreenLayer _adventureUILayer
        {
            get { return _uiLayer; }
            set { _uiLayer = value; }
        }
        /// <summary>
        /// Typed view of the base controller. The as cast gives null if the stored controller is of
        /// another type, and OnLoadResComplete then looks it up again.
        /// </summary>
        private AdventureUIController _baseController
        {
            get { return _uiCtrl as AdventureUIController; }
            set { _uiCtrl = value; }
        }

        void OnIncidentActivityLostUIRestartAdventureButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            // A restart is refused while a valid box reward is pending. This is checked before the
            // refresh count, so its tip wins when both apply.
            if (_adventureInfo.CheckHasValidBoxReward())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureHasValidBoxReward", "AdventureHasValidBoxReward").Value);
                return;
            }

            // Zero or negative remaining refreshes also stop the request.
            if (_adventureInfo.RefreshCountLeftNum <= 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureRefreshCountNotEnough", "AdventureRefreshCountNotEnough").Value);
                return;
            }

            // From here on: block input, send the refresh request, then unblock and either refresh
            // or show a tip in the callback.
            BlockUIInput();
            AdventureRefreshReqNetTask reqTask = new AdventureRefreshReqNetTask();
            reqTask.onStop += (Task task) =>
            {
                AdventureRefreshReqNetTask returnTask = task as AdventureRefreshReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    // On success the view is rebuilt from the current adventure state.
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnIncidentActivityWinUIRestartAdventureButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            // Same checks and request as the lost-screen restart. Only the panel that raised the
            // click differs.
            if (_adventureInfo.CheckHasValidBoxReward())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureHasValidBoxReward", "AdventureHasValidBoxReward").Value);
                return;
            }

            if (_adventureInfo.RefreshCountLeftNum <= 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureRefreshCountNotEnough", "AdventureRefreshCountNotEnough").Value);
                return;
            }

            BlockUIInput();
            AdventureRefreshReqNetTask reqTask = new AdventureRefreshReqNetTask();
            reqTask.onStop += (Task task) =>
            {
                AdventureRefreshReqNetTask returnTask = task as AdventureRefreshReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnIncidentBattleLostUIReselectPathButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            BlockUIInput();
            // Asks for the road list. On success the refresh shows whatever state the context then
            // holds.
            AdventureRoadListReqNetTask reqTask = new AdventureRoadListReqNetTask();
            reqTask.onStop += (Task task) =>
            {
                AdventureRoadListReqNetTask returnTask = task as AdventureRoadListReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnIncidentBattleWinUIContinueAdventureButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            BlockUIInput();
            AdventureGetRewardReqNetTask reqTask = new AdventureGetRewardReqNetTask();
            reqTask.onStop += (Task task) =>
            {
                AdventureGetRewardReqNetTask returnTask = task as AdventureGetRewardReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    // An empty item list means the reward was a buf, so its description is shown
                    // instead of items.
                    if (_adventureInfo.RewardItemList.Count == 0)
                    {
                        // GetItemUITask receives UpdateDynamicDataAndView as its callback, so the
                        // reward screen can trigger the refresh of this view.
                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getItemTask) => { getItemTask.SetupForStart(_adventureInfo.CurrEventInfo.RewardBufDesc, UpdateDynamicDataAndView); });
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getItemTask) => { getItemTask.SetupForStart(_adventureInfo.RewardItemList, UpdateDynamicDataAndView); });
                    }
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnIncidentInitUIStartAdventureButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            BlockUIInput();
            // Starting an adventure sends the same road-list request as reselecting a path after a
            // lost fight.
            AdventureRoadListReqNetTask reqTask = new AdventureRoadListReqNetTask();
            reqTask.onStop += (Task task) =>
            {
                AdventureRoadListReqNetTask returnTask = task as AdventureRoadListReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnIncidentPreparingFightUIStartBattleButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            // No request is sent here: the task stops and the battle task starts with the level id
            // and monster level of the current state.
            Stop();
            UITaskManager.Instance.StartUITask<PveBattleTask>(typeof(PveBattleTask).Name, (task) => { task.SetupForStartAdventure(_adventureInfo.PveLevelId, _adventureInfo.PveMonsterLevel); });
        }

        void OnIncidentSelectingHonourBufUnselectingButtonClick()
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            BlockUIInput();
            // Int32.MaxValue is passed where the buf-item handler passes a list index, so it lies
            // outside any index of HonourExchangeBufList.
            AdventureHonourExchangeReqNetTask reqTask = new AdventureHonourExchangeReqNetTask(Int32.MaxValue);
            reqTask.onStop += (Task task) =>
            {
                AdventureHonourExchangeReqNetTask returnTask = task as AdventureHonourExchangeReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnIncidentSelectingHonourBufUIBufItemClick(int index)
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();
            // index follows the item order built in UpdateIncidentSelectingHonourBufDataToView.
            ConfAdventrueHonourBufInfo bufInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueHonourBufInfo(_adventureInfo.HonourExchangeBufList[index]);
            // A local check before any request: with Honour 40 and NeedHonour 50, a tip is shown
            // and nothing is sent.
            if (_adventureInfo.Honour < bufInfo.NeedHonour)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureHonourNotEnough", "AdventureHonourNotEnough").Value);
                return;
            }

            BlockUIInput();
            // The request carries the list index, not the buf id.
            AdventureHonourExchangeReqNetTask reqTask = new AdventureHonourExchangeReqNetTask(index);
            reqTask.onStop += (Task task) =>
            {
                AdventureHonourExchangeReqNetTask returnTask = task as AdventureHonourExchangeReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnIncidentSelectingPathUIIncidentInfoButtonClick(int index)
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            // The road entry's Value holds its event type. The three box types share one tip, the
            // buf and move types share another, and any other type shows nothing.
            switch (_adventureInfo.RoadEventList[index].Value)
            {
                case AdventrueEventType.CopperBox:
                case AdventrueEventType.SliverBox:
                case AdventrueEventType.GoldenBox:
                {
                    ConfStringTable stringTableInfo = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureBoxEventInfo", "AdventureBoxEventInfo");
                    TipsBoxTask.Show(stringTableInfo.Value);
                    break;
                }
                case AdventrueEventType.Fight:
                {
                    ConfStringTable stringTableInfo = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureFightEventInfo", "AdventureFightEventInfo");
                    TipsBoxTask.Show(stringTableInfo.Value);
                    break;
                }
                case AdventrueEventType.HPBuf:
                case AdventrueEventType.AttackBuf:
                case AdventrueEventType.DoubleHonourNext:
                case AdventrueEventType.MoveForward:
                case AdventrueEventType.MoveBackward:
                {
                    ConfStringTable stringTableInfo = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureOtherEventInfo", "AdventureOtherEventInfo");
                    TipsBoxTask.Show(stringTableInfo.Value);
                    break;
                }
                default:
                    break;
            }
        }

        void OnIncidentSelectingPathUIPathItemButtonClick(int index)
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            BlockUIInput();
            // index is the chosen position in RoadEventList.
            AdventureRoadChoooseReqNetTask reqTask = new AdventureRoadChoooseReqNetTask(index);
            reqTask.onStop += (Task task) =>
            {
                AdventureRoadChoooseReqNetTask returnTask = task as AdventureRoadChoooseReqNetTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    // On success the scene panel replaces the incident panel while the move
                    // animation plays.
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.Scene);

                    // A seed is made only when the new state is BeforeFight. Otherwise the
                    // animation gets null.
                    float? randomSeed = null;
                    if(_adventureInfo.State == AdventrueState.BeforeFight)
                    {
                        // Next(1, 2800) returns 1 to 2799, so the seed runs from 0.001 to 2.799.
                        // For example, 1500 gives 1.5.
                        randomSeed = random.Next(1, 2800)/1000f; 
                    }
                    // Input is blocked again for the animation, because the line above has just
                    // released it. The completion callback releases it and refreshes.
                    BlockUIInput();
                    _baseController.IncidentRoot.SceneRoot.StartAdventureAnimation(randomSeed, () => 
                    {
                        UnblockUIInput();
                        UpdateDynamicDataAndView();
                    });
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                }
            };
            reqTask.Start();
        }

        void OnWayUISpecialPointClick(AdventureUISpecialWayPointController wayPoint)
        {
            if (state != TaskState.Running || _blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();
            // The clicked waypoint controller is passed straight to the bonus box task. This task
            // is not stopped.
            UITaskManager.Instance.StartUITask<AdventureBonusBoxRewardUITask>(typeof(AdventureBonusBoxRewardUITask).Name, (task) => { task.SetupForStart(wayPoint); });
        }

        protected override void OnUserGuideEnd()
        {
            // Runs and then clears the pending pause handlers, so each launched guide is paused at
            // most once.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            // Then a guide set to activate on clicks may launch, adding a new pause handler for
            // the next click.
            var conf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(AdventureUITask).Name));
            if (conf != null && conf.IsActivateByUIClicked)//有用户引导进行引导
            {
                UserGuideUITask.LaunchUserGuide(conf,
                    null,
                () => {  BlockUIInput();},
                () => {  UnblockUIInput();});
                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask");};
            }
        }

        /// <summary>
        /// Reads the context from GameClient on every access and caches nothing, so every refresh
        /// and check sees its current values.
        /// </summary>
        ClientAdventrueContext _adventureInfo
        {
            get { return GameClient.instance.playerContext.clientAdventrueInfo; }
        }
    }
}

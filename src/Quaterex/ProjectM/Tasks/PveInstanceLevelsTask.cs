/*
 * Drives the screen that lists the levels of one PVE instance at a chosen difficulty.
 * SetupForStart stores the instance, level, difficulty and return targets; the base loading flow
 * then loads two screen layers and a set of sprites, and OnLoadResComplete binds the UI
 * controllers and pushes data to the view. UpdateDynamicDataCacheImpl fills per-level boss drop
 * lists, and both sprite collection and the view refresh read them by level id. Most button
 * handlers check the shared _blockUIInput flag and end any active user guide. They then either
 * change the selection or difficulty, run sweep, refresh or supply requests as network tasks whose
 * onStop callbacks update the view, or pause this task and start another one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// _uiLayer, _uiCtrl, _spriteDict, _isDynamicResLoaded and _blockUIInput are not declared in
    /// this class, so they come from UITaskBaseWithLoading.
    /// </summary>
    public class PveInstanceLevelsTask : UITaskBaseWithLoading
    {
        /// <summary>
        /// 状态数据
        /// </summary>
        string _currDifficult = "Easy";
        /// <summary>
        /// Id of the instance whose levels are shown. Every GetInstanceInfoById call in this class
        /// uses it, so SetupForStart must set it before the task starts.
        /// </summary>
        int _instanceId = 0;
        /// <summary>
        /// Stays null until UpdateDynamicDataToViewImpl picks the last unlocked level of the
        /// current difficulty. Handlers that read .Value rely on that having happened.
        /// </summary>
        int? _currSelectedLevelId = null;

        /// <summary>
        /// The three drop dictionaries are keyed by level id and kept in parallel: position i in
        /// each list describes the same boss drop item, so they are filled and cleared together.
        /// </summary>
        Dictionary<int, List<string>> _bossDropItemName = new Dictionary<int, List<string>>();
        Dictionary<int, List<string>> _bossDropItemIcon = new Dictionary<int, List<string>>();
        Dictionary<int, List<bool>> _bossDropItemIsFragment = new Dictionary<int, List<bool>>();

        /// <summary>
        /// UI
        /// </summary>
        QuaterexScreenLayer _pveInstanceUnlockTipsLayer;
        /// <summary>
        /// Found in the unlock tips layer on first load. OnStop clears it and sets it to null, so
        /// the next load looks it up and subscribes to its events again.
        /// </summary>
        PveInstanceNextUnlockUIController _pveInstanceUnlockTipsController;
        /// <summary>
        /// Called on return when no special return is set; if it is null, return starts
        /// PveInstanceTask instead.
        /// </summary>
        Action _returnAction;

        /// <summary>
        /// When this is non-null it replaces the normal return path. Only "ReturnToBookUI" has an
        /// effect in OnUIReturnButtonClick.
        /// </summary>
        string _specialReturnActoin;

        /// <summary>
        /// 引导事件地
        /// </summary>
        public event Action eventOnUserGuideEnd;
        /// <summary>
        /// OnUserGuideEnd sets this when the guide parameter names a special battle. Once it is
        /// true, StartPveBattleTask starts UserGuidePveBattleTask instead of PveBattleTask, and
        /// nothing in this class sets it back.
        /// </summary>
        bool _specialGuideBattleActive = false;

        /// <summary>
        /// The task registers under its own type name, the same string passed to StartUITask and
        /// used for user guide location lookups.
        /// </summary>
        public PveInstanceLevelsTask()
            : base(typeof(PveInstanceLevelsTask).Name)
        {
            
        }
        
        #region 主流程

        /// <summary>
        /// Stores the launch parameters and must be called before the task starts. A null
        /// difficulty becomes "Easy", and a null levelId lets the view refresh pick the last
        /// unlocked level.
        /// </summary>
        public void SetupForStart(int instanceId, int? levelId = null, string difficulty = null, Action returnAction = null, string specialReturnAction = null)
        {
            _instanceId = instanceId;
            _currDifficult = (difficulty == null) ? "Easy" : difficulty;
            _currSelectedLevelId = levelId;
            _returnAction = returnAction;
            _specialReturnActoin = specialReturnAction;
        }

        protected override bool OnStart()
        {
            Debug.Log("PveInstanceLevelsTask::OnStart");

            return base.OnStart();
        }

        /// <summary>
        /// Tears down per-run state. The tips controller is cleared and dropped so its handlers are
        /// bound again on the next load. The guide callback and the dynamic resource flag are also
        /// reset.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("PveInstanceLevelsTask::OnStop");

            // Stops any running scroll movement on the level list before the layers are torn down.
            _pveInstanceLevelsUICtrl.StopScrollViewMoveProcess();

            // clear ui
            if (_pveInstanceUnlockTipsController != null)
            {
                _pveInstanceUnlockTipsController.ClearContext();
                _pveInstanceUnlockTipsController = null;
            }

            // Stopping destroys the tips layer, while OnPause only removes it from the stack. The
            // main UI layer is not handled here.
            SceneManager.instance.DestroyLayer(_pveInstanceUnlockTipsLayer);

            eventOnUserGuideEnd = null;
            _isDynamicResLoaded = false;
            
            base.OnStop();
        }

        /// <summary>
        /// Plays this screen's background music again on resume, just as OnLoadResComplete does
        /// after the first load.
        /// </summary>
        protected override bool OnResume()
        {
            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");
            Debug.Log("PveInstanceLevelsTask::OnResume");

            return base.OnResume();
        }

        /// <summary>
        /// Pausing keeps the tips layer alive but takes it off the stack and drops any queued guide
        /// end action. It also marks dynamic resources as not loaded, the same as OnStop does.
        /// </summary>
        protected override void OnPause()
        {
            _pveInstanceLevelsUICtrl.StopScrollViewMoveProcess();

            Debug.Log("PveInstanceLevelsTask::OnPause");
            SceneManager.instance.RemoveFromStack(_pveInstanceUnlockTipsLayer);
            eventOnUserGuideEnd = null;

            _isDynamicResLoaded = false;
            
            base.OnPause();
        }
        
        /// <summary>
        /// Rebuilds the boss drop lists for every level in every difficulty of the instance. A
        /// level id seen again is skipped by the ContainsKey check, so each id is filled once.
        /// CollectAllSpriteForLoadDynamicRes can only request icons already gathered here.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _bossDropItemIcon.Clear();
            _bossDropItemIsFragment.Clear();
            _bossDropItemName.Clear();

            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            foreach (var diff in instance.DifficultList)
            {
                foreach (var level in diff.LevelList)
                {
                    if (!_bossDropItemName.ContainsKey(level.LevelId))
                    {
                        _bossDropItemName.Add(level.LevelId, new List<string>());
                        _bossDropItemIcon.Add(level.LevelId, new List<string>());
                        _bossDropItemIsFragment.Add(level.LevelId, new List<bool>());

                        // Each boss bonus entry passes its Key and Value to
                        // GetDetailFromItemIdAndType. A null icon name is still added, so indexes
                        // stay aligned with the name and fragment lists.
                        foreach (var dropItemConfig in level.BossbonusItemList)
                        {
                            string iconName = null;
                            string itemName = null;
                            // isFragment starts false and is passed by ref, so if the lookup
                            // leaves it untouched the item counts as not a fragment.
                            bool isFragment = false;
                            PlayerContext.GetDetailFromItemIdAndType(dropItemConfig.Key, dropItemConfig.Value, out iconName, out itemName, ref isFragment);
                            _bossDropItemIcon[level.LevelId].Add(iconName);
                            _bossDropItemName[level.LevelId].Add(itemName);
                            _bossDropItemIsFragment[level.LevelId].Add(isFragment);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once CheckLoadResComplete reports both layers loaded. Both controllers are looked
        /// up and subscribed only when not already held. The main controller is kept across pauses,
        /// so a resume does not add its handlers twice; the tips controller is dropped in OnStop
        /// and bound again.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            // The main layer is pushed onto the stack before its controllers are searched.
            SceneManager.instance.PushStack(_uiLayer);

            if (_pveInstanceLevelsUICtrl == null)
            {
                var controllers = _uiLayer.GetComponentsInChildren<PveInstanceLevelsUIController>(true);
                // Passing true to GetComponentsInChildren includes inactive children. The first
                // match is used, and finding none throws.
                if (controllers.Length == 0)
                {
                    throw new Exception("PveInstanceLevelsUIController can not find");
                }
                _pveInstanceLevelsUICtrl = controllers[0];

                // These subscriptions run only while the controller field is null, which happens
                // only on the first load of the controller.
                _pveInstanceLevelsUICtrl.EventOnReturnButtonClick += OnUIReturnButtonClick;
                _pveInstanceLevelsUICtrl.EventOnMainSceneButtonClick += OnUIMainUIButtonClick;
                _pveInstanceLevelsUICtrl.EventOnPlayButtonClick += OnUIPlayButtonClick;
                _pveInstanceLevelsUICtrl.EventOnSweepButtonClick += OnUISweepButtonClick;
                _pveInstanceLevelsUICtrl.EventOnDifficultHellTabClick += OnUIDifficultHellTabClick;
                _pveInstanceLevelsUICtrl.EventOnDifficultHardTabClick += OnUIDifficultHardTabClick;
                _pveInstanceLevelsUICtrl.EventOnDifficultEasyTabClick += OnUIDifficultEasyTabClick;
            }

            if (_pveInstanceUnlockTipsController == null)
            {
                var tipsControllers = _pveInstanceUnlockTipsLayer.GetComponentsInChildren<PveInstanceNextUnlockUIController>(true);
                if (tipsControllers.Length == 0)
                {
                    throw new Exception("PveInstanceNextUnlockUIController can not find");
                }
                _pveInstanceUnlockTipsController = tipsControllers[0];

                _pveInstanceUnlockTipsController.eventOnContinueButtonClick += OnUnlockUIContinueButtonClick;
                _pveInstanceUnlockTipsController.eventOnStayHereButtonClick += OnUnlockUIStayHereButtonClick;
            }

            // A full refresh rebuilds every level item first, and input is unblocked only after
            // the view is filled.
            UpdateDynamicDataToView("UpdateAllLevel");
            UnblockUIInput();

            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");
        }

        /// <summary>
        /// Pushes current player data to the view. If param contains "UpdateAllLevel", all level
        /// items are rebuilt and their clicks subscribed; otherwise only the selected level and the
        /// one after it are redrawn, which needs _currSelectedLevelId already set. It then selects
        /// a level, fills the star boxes, may push the unlock tips layer, and may launch a user
        /// guide that starts on UI loading.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("UpdateDynamicDataToView");

            // Scroll views are enabled on every refresh. A guide launched further down passes a
            // callback that disables them again.
            _pveInstanceLevelsUICtrl.EnableAllScrollView();
            PlayerContext ctx = GameClient.instance.playerContext;
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            // The difficulty is looked up by the _currDifficult string, such as "Hard". The
            // background lookup that follows indexes _spriteDict directly and would throw without
            // the entry, but CollectAllSpriteForLoadDynamicRes always adds it.
            ClientPveInstanceDifficultInfo difficult = instance.GetDifficultInfo(_currDifficult);
            
            // set data
            _pveInstanceLevelsUICtrl.SetBackGround(_spriteDict[instance.ConfPveInstanceInfo.LevelsUIBackGround]);
            _pveInstanceLevelsUICtrl.SetInstanceName(instance.ConfPveInstanceInfo.Name);
            _pveInstanceLevelsUICtrl.SetStrength(ctx.strength, ctx.strengthMax);
            _pveInstanceLevelsUICtrl.SetDiffcult(_currDifficult);
            _pveInstanceLevelsUICtrl.SetStarCount(difficult.StarNumCurr, difficult.StarNumMax);

            // Tab lock states come from the first level of each difficulty. The Hard tab is set
            // only when the config lists at least two difficulties, and Hell only when it lists
            // three, matching the index-to-name mapping used for sprite checks.
            if (instance.ConfPveInstanceInfo.InstanceDifficultList.Count >= 2)
            {
                _pveInstanceLevelsUICtrl.SetDifficultHardTabLockState(instance.GetDifficultInfo("Hard").LevelList[0].IsLock);
            }

            if (instance.ConfPveInstanceInfo.InstanceDifficultList.Count >= 3)
            {
                _pveInstanceLevelsUICtrl.SetDifficultHellTabLockState(instance.GetDifficultInfo("Hell").LevelList[0].IsLock);
            }

            // update level info
            if (param.Contains("UpdateAllLevel"))
            {
                // Click handlers are attached to whatever controllers LevelCtrlList holds after
                // UpdateLevels.
                _pveInstanceLevelsUICtrl.UpdateLevels(difficult.LevelList, _spriteDict);
                foreach (var ctrl in _pveInstanceLevelsUICtrl.LevelCtrlList)
                {
                    ctrl.EventOnLevelClick += OnUILevelClick;
                }
            }
            else
            {
                // we only update selected level and the next level of the selected level
                _pveInstanceLevelsUICtrl.UpdateSingleLevel(difficult.GetLevelById(_currSelectedLevelId.Value));
                // If there is no next level, for example when the last level is selected, only the
                // selected level is redrawn.
                ClientPveLevelInfo nextLevel = difficult.GetNextLevelById(_currSelectedLevelId.Value);
                if (nextLevel != null)
                {
                    _pveInstanceLevelsUICtrl.UpdateSingleLevel(nextLevel);
                }
            }

            // Picks a default selection after the level list is drawn. When SetupForStart was
            // given no level, this is where the id first gets a value.
            if (_currSelectedLevelId == null)
            {
                _currSelectedLevelId = difficult.GetLastUnlockedLevel();
            }

            ClientPveLevelInfo selectedLevelInfo = difficult.GetLevelById(_currSelectedLevelId.Value);
            List<SpriteInfo> spriteList = new List<SpriteInfo>();
            // Builds a sprite list aligned with the drop names. An empty icon name, or one missing
            // from _spriteDict, gives a null entry instead of being left out, so index i still
            // matches name i and fragment flag i.
            foreach (var iconName in _bossDropItemIcon[selectedLevelInfo.LevelId])
            {
                SpriteInfo icon;
                if (!string.IsNullOrEmpty(iconName) && _spriteDict.TryGetValue(iconName, out icon))
                    spriteList.Add(icon);
                else
                    spriteList.Add(null);
            }
            // The last argument is true only on a full refresh.
            _pveInstanceLevelsUICtrl.SetLevelSelected(selectedLevelInfo, _bossDropItemName[selectedLevelInfo.LevelId],
                spriteList, _bossDropItemIsFragment[selectedLevelInfo.LevelId], param.Contains("UpdateAllLevel"));

            ClientPveInstanceDifficultInfo lastDifficult;
            ClientPveLevelInfo lastSelectedLevel;
            // The last unfinished level is marked as new only when its difficulty, compared by the
            // enum's string name, is the one shown and the level is not yet completed.
            GameClient.instance.playerContext.GetLastUnFinishedLevelInfo(_instanceId, out lastDifficult, out lastSelectedLevel);
            if(lastDifficult != null && lastSelectedLevel != null)
            {
                if(_currDifficult == lastDifficult.diffcultType.ToString() && lastSelectedLevel.IsCompleted == false)
                {
                    _pveInstanceLevelsUICtrl.SetNewSignPveLevel(lastSelectedLevel);
                }
            }

            // Star reward boxes: each config reward gives an item id and a star count, sent
            // together with the state bytes copied from difficult.boxState and the difficulty's
            // maximum stars.
            List<KeyValuePair<int, int>> boxItems = new List<KeyValuePair<int, int>>();
            List<byte> boxState = new List<byte>();
            foreach (var item in difficult.ConfPveLevelListInfo.Reward)
            {
                boxItems.Add(new KeyValuePair<int, int>(item.ItemId, (int)item.StarNum));
            }
            foreach (var box in difficult.boxState)
            {
                boxState.Add(box);
            }
            _pveInstanceLevelsUICtrl.SetDifficultyBoxInfo(boxItems, boxState, difficult.StarNumMax);
            _pveInstanceLevelsUICtrl.RegBoxItemClickEvent(OnBoxItemClick);

            // Any value other than -1 pushes the tips layer over this screen. Its buttons either
            // go to the instance list or delete the pending entry through
            // DeleteNextUnlockInstanceInfo.
            int? unlockInstanceId = GameClient.instance.playerContext.ReadNextUnlockInstanceInfo();
            if (unlockInstanceId != -1)
            {
                SceneManager.instance.PushStack(_pveInstanceUnlockTipsLayer);
            }

            // The guide is launched with callbacks that disable scrolling, block input and unblock
            // input. The end action queued here pauses the guide task the next time OnUserGuideEnd
            // runs.
            var ug = UserGuideUITask.QueryUserGuide(
                UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsTask).Name));
            if (ug != null && ug.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(ug,
                    () => { _pveInstanceLevelsUICtrl.DisableAllScrollView(); },
                    () => { BlockUIInput(); },
                    () => { UnblockUIInput(); });
                
                eventOnUserGuideEnd += () => { 
                    UITaskManager.Instance.PauseUITask("UserGuideUITask"); 
                };
            }
        }

        /// <summary>
        /// Creates or reuses both layers and subscribes the same finish handler to each, so
        /// OnLayerLoadFinished receives events from both and tells them apart by layer name.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            _uiLayer = sceneMgr.FindOrCreateLayer("PveInstanceLevelsUI", ScreenLayerType.UI, new string[] {
                        ResourcePathHelper.GetResPath("PveInstanceLevelsUI")
            });
            _uiLayer.events += OnLayerLoadFinished;
            _pveInstanceUnlockTipsLayer = sceneMgr.FindOrCreateLayer("PveInstanceNextUnlockTips", ScreenLayerType.UI, new string[] {
                        ResourcePathHelper.GetResPath("PveInstanceNextUnlockTips")
            });
            _pveInstanceUnlockTipsLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// When a layer reports LoadOk and the task is not stopped, the handler unsubscribes from
        /// that layer. It passes the event to the base class, and once CheckLoadResComplete is true
        /// it calls PreOnLoadResComplete and then OnLoadResComplete, in that order.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("PveInstanceLevelsTask::OnLayerLoadFinished");

            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }
            base.OnLayerLoadFinished(layerName, eventName, param);

            if (layerName == _pveInstanceUnlockTipsLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _pveInstanceUnlockTipsLayer.events -= OnLayerLoadFinished;
            }
            base.OnLayerLoadFinished(layerName, eventName, param);

            if (CheckLoadResComplete())
            {
                PreOnLoadResComplete();
                OnLoadResComplete();
            }
        }


        #endregion

        #region 标准动态资源管理
        /// <summary>
        /// Always reports that dynamic resources need reloading.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        /// <summary>
        /// Returns true as soon as the background or any level picture of any configured difficulty
        /// is missing from _spriteDict. Boss drop icons are not checked here.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // check level background
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            if (!_spriteDict.ContainsKey(instance.ConfPveInstanceInfo.LevelsUIBackGround))
            {
                return true;
            }

            // check all levels' icon
            for (int i = 0; i < instance.ConfPveInstanceInfo.InstanceDifficultList.Count; i++)
            {
                // Config list index maps to difficulty names: 0 is Easy, 1 is Hard, 2 is Hell. For
                // example, a list of two entries checks only Easy and Hard.
                string difficultType = null;
                if (i == 0)
                {
                    difficultType = "Easy";
                }
                else if (i == 1)
                {
                    difficultType = "Hard";
                }
                else if (i == 2)
                {
                    difficultType = "Hell";
                }
                ClientPveInstanceDifficultInfo difficult = instance.GetDifficultInfo(difficultType);
                foreach (var level in difficult.LevelList)
                {
                    if (!_spriteDict.ContainsKey(level.ConfPveLevelInfo.Picture))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the request dictionary with every sprite this screen can show: the background,
        /// each level picture across the configured difficulties, and each non-empty boss drop
        /// icon. The ContainsKey checks skip names shared by several levels, because Dictionary.Add
        /// throws on a duplicate key.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            spriteDict.Add(instance.ConfPveInstanceInfo.LevelsUIBackGround, new SpriteInfo(instance.ConfPveInstanceInfo.LevelsUIBackGround));

            for (int i = 0; i < instance.ConfPveInstanceInfo.InstanceDifficultList.Count; i++)
            {
                string difficultType = null;
                if (i == 0)
                {
                    difficultType = "Easy";
                }
                else if (i == 1)
                {
                    difficultType = "Hard";
                }
                else if (i == 2)
                {
                    difficultType = "Hell";
                }
                ClientPveInstanceDifficultInfo difficult = instance.GetDifficultInfo(difficultType);
                foreach (var level in difficult.LevelList)
                {
                    if(!spriteDict.ContainsKey(level.ConfPveLevelInfo.Picture))
                        spriteDict.Add(level.ConfPveLevelInfo.Picture, new SpriteInfo(level.ConfPveLevelInfo.Picture));
                }
            }

            // Uses the icon names gathered by UpdateDynamicDataCacheImpl. Empty names are skipped,
            // matching the null entries built for the view.
            foreach (var item in _bossDropItemIcon)
            {
                foreach (var iconName in item.Value)
                {
                    if (!string.IsNullOrEmpty(iconName) && !spriteDict.ContainsKey(iconName))
                        spriteDict.Add(iconName, new SpriteInfo(iconName));
                }
            }
        }
        #endregion


        #region UI事件消息响应
        /// <summary>
        /// Each tab handler passes a fixed difficulty name to OnUIDifficultTabClick.
        /// </summary>
        void OnUIDifficultEasyTabClick()
        {
            OnUIDifficultTabClick("Easy");
        }

        void OnUIDifficultHardTabClick()
        {
            OnUIDifficultTabClick("Hard");
        }

        void OnUIDifficultHellTabClick()
        {
            OnUIDifficultTabClick("Hell");
        }

        /// <summary>
        /// Opens the box reward window with the box's id, index, required stars and state, plus the
        /// clicked controller itself. This handler does not check _blockUIInput.
        /// </summary>
        void OnBoxItemClick(PveInstanceLevelsBoxItemController sender)
        {
            OnUserGuideEnd();
            UITaskManager.Instance.StartUITask<PveInstanceLevelsBoxRewardUITask>(typeof(PveInstanceLevelsBoxRewardUITask).Name, (task) =>
            {
                task.SetupForStart(sender.BoxItemId, _instanceId, _currDifficult, sender.BoxIndex, sender.StarNum, (byte)sender.BoxState, sender);
            });
        }

        /// <summary>
        /// Switches difficulty, and the order of checks matters. Blocked input returns before the
        /// guide is ended; clicking the current tab still ends the guide but plays no sound and
        /// changes nothing. A null difficulty is ignored, and a locked one shows its unlock text
        /// while keeping the current selection.
        /// </summary>
        void OnUIDifficultTabClick(string difficultName)
        {
            if (_blockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            if (_currDifficult == difficultName)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo curDiff = instance.GetDifficultInfo(difficultName);

            if (curDiff == null)
            {
                return;
            }
            else if (curDiff.LevelList[0].IsLock)
            {
                // Lock state is taken from the first level of the target difficulty. Only Hard and
                // Hell have a message, so a locked Easy tab shows nothing.
                if (difficultName == "Hard")
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelDifficultyUnlockCondition_Hard", string.Empty).Value);
                }
                else if (difficultName == "Hell")
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelDifficultyUnlockCondition_Hell", string.Empty).Value);
                }
            }
            else
            {
                if (_currDifficult != difficultName)
                {
                    // Stops coroutines on the UI controller, then selects the last unlocked level
                    // of the new difficulty and rebuilds all level items.
                    _pveInstanceLevelsUICtrl.StopAllCoroutines();
                    _currDifficult = difficultName;
                    _currSelectedLevelId = curDiff.GetLastUnlockedLevel();
                    UpdateDynamicDataToView("UpdateAllLevel");
                }
            }
        }

        /// <summary>
        /// Sweep flow. A player who fails CheckMultiSweepCondition gets a single sweep after four
        /// checks in order: player level, level completed, challenges left, and strength. A player
        /// who passes it skips the player-level check, which the multi condition already covers,
        /// checks completion and one remaining challenge, and then chooses a count in a dialog that
        /// checks strength for that count.
        /// </summary>
        void OnUISweepButtonClick()
        {
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo difficult = instance.GetDifficultInfo(_currDifficult);
            // Relies on a selected level, which UpdateDynamicDataToViewImpl sets during load.
            ClientPveLevelInfo level = difficult.GetLevelById(_currSelectedLevelId.Value);

            if (!CheckMultiSweepCondition())
            {
                if (!CheckSingleSweepCondition())
                {
                    // The message is formatted with the InstanceSweepOnePlayerLevel config value
                    // as {0}.
                    TipsBoxTask.Show(
                        string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_BjLevelNotEnough", "SweepCondCheck_BjLevelNotEnough(needLevel {0})").Value,
                                      LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.InstanceSweepOnePlayerLevel).Value)
                    );
                    return;
                }

                if (!CheckSweepPveLevelIsFinished(level))
                {
                    TipsBoxTask.Show(
                        LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_PveLevelNotFinished", "SweepCondCheck_PveLevelNotFinished").Value
                    );
                    return;
                }

                if (!CheckSweepChallengeCount(level, 1))
                {
                    // When no challenges are left today, a paid refresh window is offered instead
                    // of a plain message.
                    ShowWindowForPveLevelsRefresh(instance.InstanceId, difficult.diffcultType, level.LevelId);
                    return;
                }

                if (!CheckSweepStrength(level, 1))
                {
                    ShowWindowForStrengthRefresh();
                    return;
                }

                BeginLevelSweepProcess(instance, difficult, level, 1);
            }
            else // VIP等级达到了扫荡的需求, 弹出扫荡次数选择框
            {
                if (!CheckSweepPveLevelIsFinished(level))
                {
                    TipsBoxTask.Show(
                        LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_PveLevelNotFinished", "SweepCondCheck_PveLevelNotFinished").Value
                    );
                    return;
                }

                if (!CheckSweepChallengeCount(level, 1))
                {
                    ShowWindowForPveLevelsRefresh(instance.InstanceId, difficult.diffcultType, level.LevelId);
                    return;
                }

                UITaskManager.Instance.StartUITask<SimpleFunctionalDlgUITask>(typeof(SimpleFunctionalDlgUITask).Name, (task) =>
                {
                    // The multi count is the remaining challenges capped at 5. For example, max 10
                    // with 3 done gives min(5, 7) = 5, and max 3 with 1 done gives 2. It is
                    // computed when the dialog is set up and captured by the button callback.
                    int releaseSweepCount = Math.Min(5, (int)(level.MaxChallengeCount - level.CompletedCountToday));
                    Dictionary<string, string> msgDict = new Dictionary<string, string>();
                    msgDict["SweepMultiLabel"] = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepNumSelect", string.Empty).Value, releaseSweepCount.ToString());
                    task.SetupForStart(SimpleFunctionalDlgUITask.FunctionalDlgType.SweepCountSelectionDlg, (string buttonName) =>
                    {
                        switch (buttonName)
                        {
                            case "ButtonSweepOnce":
                                {
                                    // Strength is checked against the chosen count: a cost of 6
                                    // with a count of 5 needs at least 30 strength.
                                    if (!CheckSweepStrength(level, 1))
                                    {
                                        ShowWindowForStrengthRefresh();
                                        return;
                                    }

                                    BeginLevelSweepProcess(instance, difficult, level, 1);
                                    break;
                                }
                            case "ButtonSweepMulti":
                                {
                                    if (!CheckSweepStrength(level, releaseSweepCount))
                                    {
                                        ShowWindowForStrengthRefresh();
                                        return;
                                    }

                                    BeginLevelSweepProcess(instance, difficult, level, releaseSweepCount);
                                    break;
                                }
                            // Closing the dialog does nothing.
                            case "ButtonClose":
                                break;
                        }
                    }, msgDict);
                });
            }
        }

        /// <summary>
        /// Leaves for the instance list: removes the tips layer, pauses this task, then starts
        /// PveInstanceTask. The pending unlock entry is not deleted on this path.
        /// </summary>
        void OnUnlockUIContinueButtonClick()
        {
            if (_blockUIInput)
            {
                return;
            }
            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(_pveInstanceUnlockTipsLayer);
            Pause();
            UITaskManager.Instance.StartUITask<PveInstanceTask>(typeof(PveInstanceTask).Name, null);
        }

        /// <summary>
        /// Staying deletes the pending unlock entry, so the next refresh does not push the tips
        /// layer again, and then hides the layer.
        /// </summary>
        void OnUnlockUIStayHereButtonClick()
        {
            if (_blockUIInput)
            {
                return;
            }
            OnUserGuideEnd();

            GameClient.instance.playerContext.DeleteNextUnlockInstanceInfo();
            SceneManager.instance.RemoveFromStack(_pveInstanceUnlockTipsLayer);
        }

        #region sweep check
        /// <summary>
        /// Multi sweep needs both the VIP level and the player level from config.
        /// CheckSingleSweepCondition needs only the player level, so passing the multi check
        /// implies passing the single one.
        /// </summary>
        bool CheckMultiSweepCondition()
        {
            PlayerContext ctx = GameClient.instance.playerContext;
            return ctx.VIPLevel >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.InstanceSweepTenVIPLevel).Value
                && ctx.bjLevel >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.InstanceSweepOnePlayerLevel).Value;
        }
      
        bool CheckSingleSweepCondition()
        {
            PlayerContext ctx = GameClient.instance.playerContext;
            return ctx.bjLevel >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.InstanceSweepOnePlayerLevel).Value;
        }


        bool CheckSweepPveLevelIsFinished(ClientPveLevelInfo levelInfo)
        {
            return levelInfo.IsCompleted;
        }

        /// <summary>
        /// Total cost scales with count: a cost of 6 with a count of 3 needs strength of 18 or
        /// more.
        /// </summary>
        bool CheckSweepStrength(ClientPveLevelInfo levelInfo, int sweepCount)
        {
            PlayerContext ctx = GameClient.instance.playerContext;
            return ctx.strength >= levelInfo.ConfPveLevelInfo.StrengthCost * sweepCount;
        }

        bool CheckSweepChallengeCount(ClientPveLevelInfo levelInfo, int sweepCount)
        {
            // Remaining attempts today must cover sweepCount. For example, a max of 3 with 2 done leaves
            // 1, so a request of 1 passes and 2 fails.
            return levelInfo.MaxChallengeCount - levelInfo.CompletedCountToday >= sweepCount;    
        }

        /// <summary>
        /// Reads the remaining refresh count and cost for the level, then opens the tips window
        /// with OnPveLevelRefreshConfirm as its confirm handler.
        /// </summary>
        void ShowWindowForPveLevelsRefresh(int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            int releaseRefreshCount = GameClient.instance.playerContext.GetPveLevelReleaseRefreshCount(instanceId, difficulty, levelId);
            int refreshCost = GameClient.instance.playerContext.GetPveLevelRefreshCost(instanceId, difficulty, levelId);
            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
            {
                task.SetupForStartByPveLevelsRefresh(_instanceId, (uint)difficulty, levelId, releaseRefreshCount, refreshCost);
                task.SetEventOnConfirm(OnPveLevelRefreshConfirm);
            });
        }

        /// <summary>
        /// Chooses how strength can be restored. Owning at least one supply item offers to use it;
        /// otherwise a gold purchase is offered, showing the supplement amount, the purchases left
        /// and the cost.
        /// </summary>
        void ShowWindowForStrengthRefresh()
        {
            uint strengthSupplementItemNum =
                GameClient.instance.playerContext.GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.StrengthSupplyItemId).Value);
            if (strengthSupplementItemNum > 0)
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
                {
                    task.SetupForStartByStrengthSupplyByItem((int)strengthSupplementItemNum);
                    task.SetEventOnConfirm(OnStrengthRefreshByItemConfirm);
                });
            }
            else
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
                {
                    task.SetupForStartByStrengthRefresh(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.StrengthSupplementNum).Value,
                        GameClient.instance.playerContext.GetReleaseStrengthSupplementCount(), GameClient.instance.playerContext.GetStrengthSupplementCost());
                    task.SetEventOnConfirm(OnStrengthRefreshByGoldConfirm);
                });
            }
        }

        /// <summary>
        /// Sends the sweep request with input blocked. On success, input stays blocked until the
        /// sweep result box calls back. On failure, input is unblocked at once and either the
        /// relogin message or the general failure message is shown.
        /// </summary>
        void BeginLevelSweepProcess(ClientPveInstanceInfo instance, ClientPveInstanceDifficultInfo difficulty, ClientPveLevelInfo level, int sweepCount)
        {
            BlockUIInput();
            var task = new InstanceSweepReqNetTask(instance.InstanceId, difficulty.diffcultType, level.LevelId, sweepCount);
            task.onStop += (t) => {
                var returnTask = t as InstanceSweepReqNetTask;
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<SweepMsgBoxUITask>(typeof(SweepMsgBoxUITask).Name, (newTask) =>
                    {
                        // update the 'strength' label
                        PlayerContext ctx = GameClient.instance.playerContext;
                        // Strength and remaining challenges are read here, after the request has
                        // finished, and before the result box is set up.
                        _pveInstanceLevelsUICtrl.SetStrength(ctx.strength, ctx.strengthMax);

                        _pveInstanceLevelsUICtrl.SetLevelRemainedChallengeCount((int)(level.MaxChallengeCount - level.CompletedCountToday));
                        _pveInstanceLevelsUICtrl.UpdateSingleLevel(level);

                        newTask.SetupForStartForPveBattle(returnTask.Msg.DropInfo, level.LevelName, this.name, 
                            () => { UnblockUIInput(); });
                    });
                }
                else
                {
                    UnblockUIInput();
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
            task.Start();
        }
        #endregion

        void OnUIPlayButtonClick()
        {
            if (_blockUIInput)
            {
                return;
            }
            
            OnUserGuideEnd();

            DoStartPveBattleProcess();
        }

        /// <summary>
        /// 开始战斗
        /// </summary>
        void DoStartPveBattleProcess()
        {
            // get player
            PlayerContext ctx = GameClient.instance.playerContext;
            // Before starting, strength below the level's cost opens the strength window, and a
            // finished daily count opens the refresh window. Each refusal plays the common button
            // sound, while the battle path plays its own sound in StartPveBattleTask.
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo difficult = instance.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo level = difficult.GetLevelById(_currSelectedLevelId.Value);

            if (ctx.strength < level.ConfPveLevelInfo.StrengthCost)
            {
                PMCommonUtility.PlaySoundWithID("CommonButton");
                ShowWindowForStrengthRefresh();
                return;
            }

            if (level.CompletedCountToday == level.MaxChallengeCount)
            {
                PMCommonUtility.PlaySoundWithID("CommonButton");
                ShowWindowForPveLevelsRefresh(instance.InstanceId, difficult.diffcultType, level.LevelId);
                return;
            }

            // detect load storyboard
            ConfBattleStory battleStory = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetBattleStoryWithLevelIdAndStoryType(_currSelectedLevelId.Value, StoryTriggerType.BeforeBattle);
            // The pre-battle story plays only when one is configured for this level and its
            // PlayerPrefs flag is still 0. When the story ends, the flag is set to 1 and the
            // battle starts from that end callback.
            string battleStoryPref = ClientDefine.GetStoryBoardPlayerPrefKey(_currSelectedLevelId.Value, StoryTriggerType.BeforeBattle.ToString(), 0);
            if (battleStory != null && PlayerPrefs.GetInt(battleStoryPref, 0) == 0)
            {
                // 如果还没看过BattleStory有需要播放的地方
                // play battle story
                var newTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (t) =>
                {
                    t.SetupForStart(battleStory.StoryBoardId);
                });
                newTask.OnStoryEndEvent += () =>
                {
                    // 下次进来不再播放
                    PlayerPrefs.SetInt(battleStoryPref, 1);
                    // start pve battle task
                    StartPveBattleTask(instance, difficult, level);
                };
            }
            else
            {
                // start pve battle task directly
                StartPveBattleTask(instance, difficult, level);
            }
        }

        // start pve battle task
        void StartPveBattleTask(ClientPveInstanceInfo _instance, ClientPveInstanceDifficultInfo _difficult, ClientPveLevelInfo _level)
        {
            // Pauses this screen before starting the battle task; _specialGuideBattleActive
            // decides which battle task runs.
            PMCommonUtility.PlaySoundWithID("BattleButton");

            Pause();

            if (!_specialGuideBattleActive)
            {
                UITaskManager.Instance.StartUITask<PveBattleTask>(typeof(PveBattleTask).Name, (task) =>
                {
                    task.SetupForStart(_instance, _difficult, _level);
                });
            }
            else
            {
                UITaskManager.Instance.StartUITask<UserGuidePveBattleTask>(typeof(UserGuidePveBattleTask).Name, (task) =>
                {
                    task.SetupForStart(_instance, _difficult, _level);
                });
            }
        }

        /// <summary>
        /// Gold purchase of strength. With no purchases left, a limit message is shown. With too
        /// little gold, the lack-of-money box opens: its first callback starts this task again with
        /// the current instance, level, difficulty and return action, and its second pauses this
        /// task. Otherwise a supplement request runs with input blocked and refreshes the strength
        /// label on success.
        /// </summary>
        void OnStrengthRefreshByGoldConfirm()
        {
            if (GameClient.instance.playerContext.GetReleaseStrengthSupplementCount() == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("StrengthRefreshCountMax", "StrengthRefreshCountMax").Value);
            }
            else if (GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.GetStrengthSupplementCost())
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) =>
                {
                    task.SetupForStart(
                        () =>
                        {
                            UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, (pveInstanceLevelsTask) =>
                            {
                                pveInstanceLevelsTask.SetupForStart(_instanceId, _currSelectedLevelId, _currDifficult, _returnAction);
                            });
                        },
                        () =>
                        {
                            Pause();
                        }
                    );
                });
            }
            else
            {
                BlockUIInput();
                var task = new StrengthEnergySupplementReqNetTask(true, false);
                task.onStop += (t) =>
                {
                    UnblockUIInput();
                    var returnTask = t as StrengthEnergySupplementReqNetTask;
                    if (returnTask.isSuccess)
                    {
                        PlayerContext ctx = GameClient.instance.playerContext;
                        _pveInstanceLevelsUICtrl.SetStrength(ctx.strength, ctx.strengthMax);
                    }
                    else if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                };
                task.Start();
            }
        }

        /// <summary>
        /// Uses one strength supply item, looked up by the configured item id, with input blocked
        /// while the request runs; success refreshes the strength label.
        /// </summary>
        void OnStrengthRefreshByItemConfirm()
        {
            ClientItemInfo strengthSupplyItem = GameClient.instance.playerContext.GetItemInfoById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.StrengthSupplyItemId).Value);
            BlockUIInput();
            var task = new ItemUseNetTask(strengthSupplyItem, 1);
            task.onStop += (t) =>
            {
                UnblockUIInput();
                var returnTask = t as ItemUseNetTask;
                if (returnTask.isSuccess)
                {
                    PlayerContext ctx = GameClient.instance.playerContext;
                    _pveInstanceLevelsUICtrl.SetStrength(ctx.strength, ctx.strengthMax);
                }
                else if (returnTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                }
            };
            task.Start();
        }

        /// <summary>
        /// Same flow as the strength item handler, but it looks up the energy supply item id. On
        /// success it refreshes the strength label.
        /// </summary>
        void OnEnergyRefreshByItemConfirm()
        {
            ClientItemInfo energySupplyItem = GameClient.instance.playerContext.GetItemInfoById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.EnergySupplyItemId).Value);
            BlockUIInput();
            var task = new ItemUseNetTask(energySupplyItem, 1);
            task.onStop += (t) =>
            {
                UnblockUIInput();
                var returnTask = t as ItemUseNetTask;
                if (returnTask.isSuccess)
                {
                    PlayerContext ctx = GameClient.instance.playerContext;
                    _pveInstanceLevelsUICtrl.SetStrength(ctx.strength, ctx.strengthMax);
                }
                else if (returnTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                }
            };
            task.Start();
        }

        /// <summary>
        /// Paid reset of the selected level's daily challenges. The remaining refresh count and
        /// cost are read again at confirm time, so the checks use current values. Success redraws
        /// the remaining count and the level item; too little gold opens the same lack-of-money box
        /// as the strength purchase.
        /// </summary>
        void OnPveLevelRefreshConfirm()
        {
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo difficult = instance.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo level = difficult.GetLevelById(_currSelectedLevelId.Value);
            int releaseRefreshCount = GameClient.instance.playerContext.GetPveLevelReleaseRefreshCount(_instanceId, difficult.diffcultType, _currSelectedLevelId.Value);
            int refreshCost = GameClient.instance.playerContext.GetPveLevelRefreshCost(_instanceId, difficult.diffcultType, _currSelectedLevelId.Value);
            if (releaseRefreshCount == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelsRefreshCountMax", "PveLevelsRefreshCountMax").Value);
            }
            else if (GameClient.instance.playerContext.goldMoney < refreshCost)
            {
                                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) =>
                {
                    task.SetupForStart(
                        () =>
                        {
                            UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, (pveInstanceLevelsTask) =>
                            {
                                pveInstanceLevelsTask.SetupForStart(_instanceId, _currSelectedLevelId, _currDifficult, _returnAction);
                            });
                        },
                        () =>
                        {
                            Pause();
                        }
                    );
                });
            }
            else
            {
                BlockUIInput();
                var task = new InstanceChallengeRefreshReqNetTask(_instanceId, (uint)difficult.diffcultType, _currSelectedLevelId.Value);
                task.onStop += (t) =>
                {
                    UnblockUIInput();
                    var returnTask = t as InstanceChallengeRefreshReqNetTask;
                    if (returnTask.isSuccess)
                    {
                        _pveInstanceLevelsUICtrl.SetLevelRemainedChallengeCount((int)(level.MaxChallengeCount - level.CompletedCountToday));
                        _pveInstanceLevelsUICtrl.UpdateSingleLevel(level);
                    }
                    else if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                    }
                };
                task.Start();
            }
        }

        /// <summary>
        /// Goes to the main scene only while the task is running. The guide is still ended even
        /// when the state check then returns.
        /// </summary>
        protected override void OnUIMainUIButtonClick()
        {
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();

            if (state != TaskState.Running)
                return;

            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
        }

        /// <summary>
        /// With no special return set, the task pauses and calls _returnAction, or starts
        /// PveInstanceTask if that is null. With "ReturnToBookUI", gallery data is fetched first;
        /// any other special value does nothing.
        /// </summary>
        void OnUIReturnButtonClick()
        {
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();

            if (_specialReturnActoin == null)
            {
                Pause();
                if (_returnAction != null)
                {
                    _returnAction();
                }
                else
                {
                    UITaskManager.Instance.StartUITask<PveInstanceTask>(typeof(PveInstanceTask).Name, null);
                }
            }
            else
            {
                switch(_specialReturnActoin)
                {
                    case "ReturnToBookUI":
                        ReturnToBookUI();
                        break;
                }
            }
        }

        /// <summary>
        /// Pauses only after the gallery request succeeds. On failure the player stays on this
        /// screen, input is unblocked, and a message is shown.
        /// </summary>
        void ReturnToBookUI()
        {
            BlockUIInput();
            var task = new GalleryInfoReqNetTask();
            task.onStop += (t) =>
            {
                UnblockUIInput();
                var returnTask = t as GalleryInfoReqNetTask;
                if (returnTask.isSuccess)
                {
                    Pause();
                    UITaskManager.Instance.StartUITask<BookUITask>(typeof(BookUITask).Name, (bookUITask) =>
                    {
                        bookUITask.SetupForStartForOldUIState(returnTask.Msg.Cards, returnTask.Msg.Kongfu, returnTask.Msg.Equips);
                    });
                }
                else if (returnTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                }
            };
            task.Start();
        }

        /// <summary>
        /// A locked level shows the name of the level before it and stops. Otherwise the sprite
        /// list is built as in the view refresh. Clicking the level that is already selected blocks
        /// input and passes a callback that starts the battle flow and then unblocks input; the
        /// selection is set in every case.
        /// </summary>
        void OnUILevelClick(int levelId)
        {
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("PageButton");
            OnUserGuideEnd();
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo difficult = instance.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo level = difficult.GetLevelById(levelId);

            if (level.IsLock)
            {
                // The previous level is found by list position: a locked level at index 3 names
                // the level at index 2.
                ClientPveLevelInfo previousLevel = difficult.LevelList[difficult.LevelList.IndexOf(level) - 1];
                TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelUnlockCondition", string.Empty).Value, previousLevel.LevelName));
                return;
            }

            List<SpriteInfo> spriteList = new List<SpriteInfo>();
            foreach (var iconName in _bossDropItemIcon[levelId])
            {
                SpriteInfo icon;
                if (!string.IsNullOrEmpty(iconName) && _spriteDict.TryGetValue(iconName, out icon))
                    spriteList.Add(icon);
                else
                    spriteList.Add(null);
            }

            // _currSelectedLevelId is nullable, so this comparison is false while it is null.
            if (_currSelectedLevelId == levelId)
            {
                BlockUIInput();
                _pveInstanceLevelsUICtrl.SetLevelSelected(level, _bossDropItemName[levelId], spriteList, _bossDropItemIsFragment[levelId],
                    false, true, () => { DoStartPveBattleProcess(); UnblockUIInput(); });
            }

            _currSelectedLevelId = levelId;
            _pveInstanceLevelsUICtrl.SetLevelSelected(level, _bossDropItemName[levelId], spriteList, _bossDropItemIsFragment[levelId], false, true);
        }

        /// <summary>
        /// Called at the start of most handlers. It flags a special guide battle when the guide
        /// parameter is TriggerSpecialBattle1 or TriggerSpecialBattle2, then runs and clears any
        /// queued end action. If a guide at this location is set to start on UI click, it launches
        /// that guide and queues a new end action that pauses the guide task. Clearing before
        /// relaunching keeps the new action for the next call.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            string param = UserGuideUITask.GetUserGuideParamInfo();
            switch(param)
            {
                case "TriggerSpecialBattle1":
                case "TriggerSpecialBattle2":
                    _specialGuideBattleActive = true;
                    break;
            }

            if(eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            var ug = UserGuideUITask.QueryUserGuide(
                UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsTask).Name));
            if (ug != null && ug.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(ug, null, 
                    () => { BlockUIInput(); },
                    () => { UnblockUIInput(); });

                eventOnUserGuideEnd += () => {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }
        #endregion

        /// <summary>
        /// Typed view of the base _uiCtrl field. The getter gives null when _uiCtrl is empty or
        /// holds another type, and OnLoadResComplete uses that null to decide whether to look the
        /// controller up.
        /// </summary>
        PveInstanceLevelsUIController _pveInstanceLevelsUICtrl
        {
            get { return _uiCtrl as PveInstanceLevelsUIController; }
            set { _uiCtrl = value; }
        }
    }
}

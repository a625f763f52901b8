/*
 * Runs a pve level or adventure battle between two server calls. SetupForStart or
 * SetupForStartAdventure fills in the ids, and the layer load then sends PveBattleStartReqNetTask.
 * The seed in its answer builds the PveBattle in StartBattle, which OnTick advances until IsEnd.
 * EndBattle sends the simulation context with PveBattleEndReqNetTask and shows the result. The
 * confirm button then calls ReturnToSource, which stops this task and starts the levels screen or
 * the adventure.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// A level's battle (or the adventure's fight). The server hands the seed on the start
    /// request; the battle then runs one step per 50 ms of frame time with the team on auto-fight
    /// (the auto button switches it, as an input the record keeps). At its end the record goes to
    /// the server, which replays it and updates the level; the result shows and its button goes
    /// back to the levels screen (or the adventure).
    /// </summary>
    public class PveBattleTask : UITaskBase
    {
        private int _instanceId;
        private int _difficulty;
        private int _levelId;
        private int _monsterLevel;
        /// <summary>
        /// Decides both the flag sent with the start request and where ReturnToSource goes.
        /// </summary>
        private bool _isAdventure;

        private PveBattle _battle;
        private BattleViewListener _viewListener;
        /// <summary>
        /// Set by subclasses through IsBattlePaused; OnTick skips steps while it is true.
        /// </summary>
        private bool _isBattlePaused;

        public PveBattleTask()
            : this(typeof(PveBattleTask).Name)
        {
        }

        /// <summary>
        /// Lets a subclass register under its own task name.
        /// </summary>
        protected PveBattleTask(string name)
            : base(name)
        {
        }

        public void SetupForStart(ClientPveInstanceInfo instance, ClientPveInstanceDifficultInfo difficult, ClientPveLevelInfo level)
        {
            _instanceId = instance.InstanceId;
            _difficulty = (int)difficult.diffcultType;
            _levelId = level.LevelId;
            // Level battles use monster level 0 and are not adventures. Both values are reset so
            // that a reused task does not keep adventure values.
            _monsterLevel = 0;
            _isAdventure = false;
        }

        public void SetupForStartAdventure(int pveLevelId, int monsterLevel)
        {
            // _instanceId and _difficulty are left as they are (0 on a new task) and are still
            // sent with the start request.
            _levelId = pveLevelId;
            _monsterLevel = monsterLevel;
            _isAdventure = true;
        }

        /// <summary>
        /// The battle, once the server has given its seed.
        /// </summary>
        public PveBattle Battle
        {
            get { return _battle; }
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("PveBattleUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("PveBattleUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            // The controller is found and its buttons hooked only on the first load, so handlers
            // are not added twice. A layer with no BattleUIController throws.
            if (_battleCtrl == null)
            {
                BattleUIController[] ctrls = _uiLayer.GetComponentsInChildren<BattleUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("BattleUIController can not find");
                }
                _battleCtrl = ctrls[0];
                _battleCtrl.EventOnAutoFightButtonClick += OnAutoFightButtonClick;
                _battleCtrl.EventOnConfirmButtonClick += OnConfirmButtonClick;
            }
            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleBG");
            // The battle is not built until this request answers, so OnTick does nothing until
            // then.
            PveBattleStartReqNetTask task = new PveBattleStartReqNetTask(_instanceId, _difficulty, _levelId, _isAdventure);
            task.onStop += t =>
            {
                if (task.isSuccess)
                {
                    // The seed comes only from the server's answer, so the battle cannot start
                    // without it.
                    StartBattle(task.Msg.RandomSeed);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(task.isRelogin ? "NetTaskFailRelogin" : "NetTaskFail", string.Empty).Value);
                    // On failure the player goes straight back without a battle.
                    ReturnToSource();
                }
            };
            task.Start();
        }

        private void StartBattle(int seed)
        {
            // The player's battle team, cast card by card to CardInfo for the simulation.
            List<CardInfo> team = GameClient.instance.playerContext.battleTeamCardList.ConvertAll(card => (CardInfo)card);
            // The level id leads to its BattleId, and that battle's WaveIdList gives the count;
            // three wave ids give 3.
            int waveCount = LogicDataHelper.ConfigDataLoader.GetBattleInfo(LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(_levelId).BattleId).WaveIdList.Count;
            _viewListener = new BattleViewListener(_battleCtrl, waveCount);
            _battle = new PveBattle(_levelId, _monsterLevel, team, seed, _viewListener);
            _battle.Start();
            // Auto-fight is switched on as a recorded input right after Start, with 1 meaning on,
            // so it is part of the context sent at the end.
            _battle.AddPlayerInput(new PlayerInputCmd(PlayerInputCmdType.ChangeAutoFightState, 1));
            _battleCtrl.SetAutoFight(true);
            // Hook for subclasses. It is called after the battle and auto-fight are set, and
            // before input is unblocked.
            OnBattleStarted();
            UnblockUIInput();
        }

        /// <summary>
        /// The guided battle shows its overlay here.
        /// </summary>
        protected virtual void OnBattleStarted()
        {
        }

        /// <summary>
        /// While true the battle does not step (the guided battle's overlay holds it).
        /// </summary>
        protected bool IsBattlePaused
        {
            get { return _isBattlePaused; }
            set { _isBattlePaused = value; }
        }

        protected override bool OnTick()
        {
            // There is nothing to step before the seed arrives, after the end, or while paused.
            // True is returned in every case.
            if (_battle == null || _battle.IsEnd || _isBattlePaused)
            {
                return true;
            }
            _viewListener.RunFrame(_battle);
            // Checked right after the frame, so EndBattle runs only once: the next tick sees IsEnd
            // and returns early.
            if (_battle.IsEnd)
            {
                EndBattle();
            }
            return true;
        }

        private void EndBattle()
        {
            // Input stays blocked until the end request answers, so confirm cannot leave before
            // the result shows.
            BlockUIInput();
            // The battle's simulation context is what the server receives.
            PveBattleEndReqNetTask task = new PveBattleEndReqNetTask(_battle.GetProSimCtx());
            task.onStop += t =>
            {
                UnblockUIInput();
                if (task.isSuccess)
                {
                    _battleCtrl.ShowResult(task.Msg.BattleResult == PveBattle.ResultWin ? "Win" : "Lose", task.Msg.StarNum);
                }
                else
                {
                    // Without the server's answer, the local result is shown with 0 stars.
                    _battleCtrl.ShowResult(_battle.Result == PveBattle.ResultWin ? "Win" : "Lose", 0);
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(task.isRelogin ? "NetTaskFailRelogin" : "NetTaskFail", string.Empty).Value);
                }
            };
            task.Start();
        }

        private void OnAutoFightButtonClick()
        {
            if (_blockUIInput || _battle == null || _battle.IsEnd)
            {
                return;
            }
            // The input value is 0 when auto-fight is on now and 1 when it is off, so each click
            // records a toggle.
            _battle.AddPlayerInput(new PlayerInputCmd(PlayerInputCmdType.ChangeAutoFightState, _battle.IsAutoFight ? 0 : 1));
            _battleCtrl.SetAutoFight(!_battle.IsAutoFight);
        }

        private void OnConfirmButtonClick()
        {
            // Confirm works only after the battle has ended and the end request has answered.
            if (_blockUIInput || _battle == null || !_battle.IsEnd)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            ReturnToSource();
        }

        /// <summary>
        /// Back to the levels screen, which paused itself for the battle, or to the adventure.
        /// </summary>
        private void ReturnToSource()
        {
            // This task stops before the next screen starts.
            Stop();
            if (_isAdventure)
            {
                UITaskManager.Instance.StartUITask<AdventureUITask>(typeof(AdventureUITask).Name, task =>
                {
                    // The adventure's own way back leads to the main scene.
                    task.SetupForStart(() => UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name));
                });
            }
            else
            {
                // Started with no setup call.
                UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name);
            }
        }

        protected override void OnStop()
        {
            if (_battleCtrl != null)
            {
                // The controller is null if the layer never loaded; otherwise its battle context
                // is cleared.
                _battleCtrl.ClearContext();
            }
            base.OnStop();
        }

        protected BattleUIController _battleCtrl
        {
            // Typed view over _uiCtrl; null when it holds a controller of another type.
            get { return _uiCtrl as BattleUIController; }
            set { _uiCtrl = value; }
        }
    }
}

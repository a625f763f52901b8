using System;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// A PVP fight a screen received (ProPVPFightInfo: seed and both teams), run on the battle
    /// screen one step per 50 ms of frame time, both sides on their AI; the result's button runs
    /// the caller's action with the winning team (0 the player's).
    /// </summary>
    public class PvpBattleTask : UITaskBase
    {
        private ProPVPFightInfo _fightInfo;
        private Action<int> _onEnd;
        private PvpBattle _battle;
        private BattleViewListener _viewListener;

        public PvpBattleTask()
            : base(typeof(PvpBattleTask).Name)
        {
        }

        public void SetupForStart(ProPVPFightInfo fightInfo, Action<int> onEnd)
        {
            _fightInfo = fightInfo;
            _onEnd = onEnd;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("PvpBattleUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("PvpBattleUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            if (_battleCtrl == null)
            {
                BattleUIController[] ctrls = _uiLayer.GetComponentsInChildren<BattleUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("BattleUIController can not find");
                }
                _battleCtrl = ctrls[0];
                _battleCtrl.EventOnConfirmButtonClick += OnConfirmButtonClick;
            }
            _viewListener = new BattleViewListener(_battleCtrl, 1);
            _battle = new PvpBattle(_fightInfo, _viewListener);
            _battle.Start();
            UnblockUIInput();
        }

        protected override bool OnTick()
        {
            if (_battle == null || _battle.IsEnd)
            {
                return true;
            }
            _viewListener.RunFrame(_battle);
            if (_battle.IsEnd)
            {
                _battleCtrl.ShowResult(_battle.WinTeamId == 0 ? "Win" : "Lose", 0);
            }
            return true;
        }

        private void OnConfirmButtonClick()
        {
            if (_blockUIInput || _battle == null || !_battle.IsEnd)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            Stop();
            if (_onEnd != null)
            {
                _onEnd(_battle.WinTeamId);
            }
        }

        protected override void OnStop()
        {
            if (_battleCtrl != null)
            {
                _battleCtrl.ClearContext();
            }
            base.OnStop();
        }

        private BattleUIController _battleCtrl
        {
            get { return _uiCtrl as BattleUIController; }
            set { _uiCtrl = value; }
        }
    }
}

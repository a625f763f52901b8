/*
 * Sends the battle team formation currently shown by a BattleTeamUITask and records whether the
 * server accepted it. The card and grid data are read from the UI task when StartNetWorking runs,
 * not when the task is built. The ack arrives as a bare int, which sets isSuccess before Stop is
 * called.
 */
using System.Collections.Generic;

namespace Quaterex.ProjectM.Tasks
{
    internal class BattleTeamChangeFormationNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The source of card ids, card indices and the grid list. It is read only in
        /// StartNetWorking, so it must still hold the intended formation when the task starts.
        /// </summary>
        BattleTeamUITask _uiTask;

        public BattleTeamChangeFormationNetTask(BattleTeamUITask uiTask) : base(typeof(BattleTeamChangeFormationNetTask).Name)
        {
            this._uiTask = uiTask;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            Core.GameClient.instance.playerContext.EventOnBattleTeamChangeFormationAck +=
                OnBattleTeamChangeFormationAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnBattleTeamChangeFormationAck -=
                OnBattleTeamChangeFormationAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            List<ulong> cardInsIdList = null;
            List<uint> cardIndex = null;
            // Both lists are out parameters, so GetBattleTeamCardIdList must assign them. The null
            // initial values are never sent as they stand.
            this._uiTask.GetBattleTeamCardIdList(out cardInsIdList, out cardIndex);
            Core.GameClient.instance.playerContext.OnBattleTeamChangeFormation(cardInsIdList, cardIndex,
                this._uiTask.GetBattleGridList());
        }

        void OnBattleTeamChangeFormationAck(int ret)
        {
            // The reply carries only a code: 0 gives success and any other value gives failure.
            this.isSuccess = ret == 0;
            this.Stop();
        }
    }
}

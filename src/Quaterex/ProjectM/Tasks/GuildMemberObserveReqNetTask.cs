/*
 * Asks the server for one guild member's battle team and ends on the reply. RegisterNetworkEvent
 * hooks the ack on the shared player context before StartNetWorking sends the member id. The ack
 * handler records success and the team, then stops the task, and UnregisterNetworkEvent removes
 * the hook.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Fetches a guild member's battle team.
    /// </summary>
    internal class GuildMemberObserveReqNetTask : NetworkTransactionTask
    {
        private string _memberUserId;
        public List<ProBattleSlotInfo> memberBattleTeam;

        public GuildMemberObserveReqNetTask(string memberUserId)
            : base(typeof(GuildMemberObserveReqNetTask).Name, 0, 10f)
        {
            _memberUserId = memberUserId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildMemberObserveAck += OnGuildMemberObserveAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGuildMemberObserveAck -= OnGuildMemberObserveAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildMemberObserveReq(_memberUserId);
        }

        private void OnGuildMemberObserveAck(GuildMemberObserveAck ack)
        {
            isSuccess = ack.Result == 0;
            // Assigned whatever the Result is, so read it only when isSuccess is true.
            memberBattleTeam = ack.MemberBattleTeam;
            Stop();
        }
    }
}

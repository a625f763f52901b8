/*
 * Sends the guild log request and ends on the first GuildEventAck, subscribing after the base
 * registration and unsubscribing before the base cleanup.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Fetches the log of the player's guild into GuildCtx.proGuildEventList.
    /// </summary>
    internal class GuildEventReqNetTask : NetworkTransactionTask
    {
        public GuildEventReqNetTask()
            : base(typeof(GuildEventReqNetTask).Name, 0, 10f)
        { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildEventAck += OnGuildEventAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGuildEventAck -= OnGuildEventAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildEventReq();
        }

        private void OnGuildEventAck(GuildEventAck ack)
        {
            // Any ack counts as success; its content is not read here, and isSuccess is set before
            // Stop so onStop handlers see it.
            isSuccess = true;
            Stop();
        }
    }
}

/*
 * Requests guild info from the server and stops when the ack arrives. The ack event is subscribed
 * on register and removed on unregister, and the request is sent after the base start.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class OnGuildInfoReqNetTask : NetworkTransactionTask
    {
        public OnGuildInfoReqNetTask()
            : base(typeof(OnGuildInfoReqNetTask).Name, 0, 10f)
        { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildInfoAck    += OnGuildInfoAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGuildInfoAck    -= OnGuildInfoAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildInfoReq();
        }
        private void OnGuildInfoAck(GuildInfoAck ack)
        {
            // Any ack counts as success, since its contents are not checked here.
            isSuccess = true;
            Stop();
        }
    }
}

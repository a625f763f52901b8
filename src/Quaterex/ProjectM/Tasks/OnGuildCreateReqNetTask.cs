using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Sends a create request for one guild name and keeps the server result code for the screen to
    /// read.
    /// </summary>
    internal class OnGuildCreateReqNetTask : NetworkTransactionTask
    {
        private string _guildName;
        public int result;

        public OnGuildCreateReqNetTask(string guildName)
            : base(typeof(OnGuildCreateReqNetTask).Name, 0, 10f)
        { 
            _guildName = guildName;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildCreateAck    += OnGuildCreateAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGuildCreateAck    -= OnGuildCreateAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildCreateReq(_guildName); 
        }
        private void OnGuildCreateAck(GuildCreateAck ack)
        {
            // isSuccess marks only that an acknowledgement came back; the screen reads result to
            // tell a real success from a rejection.
            isSuccess = true;
            result = ack.Result;
            Stop();
        }
    }
}

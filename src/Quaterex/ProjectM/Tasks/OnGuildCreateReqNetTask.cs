/*
 * Sends one guild-creation request and waits for its answer. RegisterNetworkEvent subscribes to
 * the player context's create-ack event, StartNetWorking sends the name, and the ack handler
 * records the outcome and stops the task. UnregisterNetworkEvent drops the subscription in the
 * reverse order of registration.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class OnGuildCreateReqNetTask : NetworkTransactionTask
    {
        private string _guildName;
        /// <summary>
        /// Raw GuildCreateAck.Result, read by the guild screen's onStop handler; it stays 0 if no
        /// ack arrives.
        /// </summary>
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
            // Sent after the base start, so the ack subscription is already in place when the
            // request goes out.
            GameClient.instance.playerContext.OnGuildCreateReq(_guildName); 
        }
        private void OnGuildCreateAck(GuildCreateAck ack)
        {
            // Only Result 0 is a success; on a rejection the screen reads result for its tip.
            isSuccess = ack.Result == 0;
            result = ack.Result;
            // Stopping here runs the onStop handlers, which read isSuccess and result.
            Stop();
        }
    }
}

/*
 * Runs one request and reply: it subscribes to the player context's ActiveInstanceAck event, sends
 * the request through that same context, and on the reply stores it, marks success and stops.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Requests today's active instances and keeps the reply in Msg; any reply counts as success.
    /// </summary>
    class ActiveInstanceReqNetTask : NetworkTransactionTask
    {
        public ActiveInstanceReqNetTask()
            : base(typeof(ActiveInstanceReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnActiveInstanceAck += OnActiveInstanceAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Removing the handler keeps a stopped task from reacting to acks meant for later
            // requests.
            GameClient.instance.playerContext.EventOnActiveInstanceAck -= OnActiveInstanceAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnActiveInstanceReq();
        }

        private void OnActiveInstanceAck(ActiveInstanceAck ack)
        {
            // Msg and isSuccess are set before Stop, so whatever Stop triggers can already read
            // them.
            Msg = ack;
            isSuccess = true;
            Stop();
        }

        public ActiveInstanceAck Msg { get; private set; }
    }
}

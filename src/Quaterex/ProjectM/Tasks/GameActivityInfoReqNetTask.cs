/*
 * Sends the game activity request and ends on the first GameActivityInfoAck. Registration mirrors
 * the other request tasks: it subscribes after the base and unsubscribes before it.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Requests the running activities; any reply counts as success.
    /// </summary>
    class GameActivityInfoReqNetTask : NetworkTransactionTask
    {
        public GameActivityInfoReqNetTask()
            : base(typeof(GameActivityInfoReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGameActivityInfoAck += OnGameActivityInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGameActivityInfoAck -= OnGameActivityInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGameActivityInfoReq();
        }

        private void OnGameActivityInfoAck(GameActivityInfoAck ack)
        {
            // The ack's content is not read here; isSuccess is set before Stop so onStop handlers
            // see it.
            isSuccess = true;
            Stop();
        }
    }
}

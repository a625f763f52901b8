/*
 * Requests the mall info and ends on the first MallInfoAck. It follows the same order as the other
 * request tasks. The handler is registered after the base, the request goes out after
 * base.StartNetWorking, and the handler is removed before the base teardown.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Requests the mall; the reply is kept in PlayerContext.MallInfo and counts as success.
    /// </summary>
    class MallInfoReqNetTask : NetworkTransactionTask
    {
        public MallInfoReqNetTask()
            : base(typeof(MallInfoReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMallInfoAck += OnMallInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallInfoAck -= OnMallInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMallInfoReq();
        }

        private void OnMallInfoAck(MallInfoAck ack)
        {
            isSuccess = true;
            Stop();
        }
    }
}

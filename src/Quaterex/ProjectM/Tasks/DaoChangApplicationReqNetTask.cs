/*
 * Runs one request and acknowledgement round trip for a DaoChang application. It hooks the player
 * context's acknowledgement event, sends the request through that context, then records the
 * reply's code and stops.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 道场申请战斗请求任务
    /// </summary>
    class DaoChangApplicationReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Copied from the acknowledgement's Result. It stays 0 until a reply arrives, because only
        /// the handler below sets it.
        /// </summary>
        public int ApplyResult { get; private set; }

        public DaoChangApplicationReqNetTask()
            : base(typeof(DaoChangApplicationReqNetTask).Name)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnDaoChangApplicationAck += OnDaoChangApplicationAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDaoChangApplicationAck -= OnDaoChangApplicationAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnDaoChangApplicationReq();
        }

        private void OnDaoChangApplicationAck(DaoChangApplicationAck msg)
        {
            // Any reply counts as success whatever its Result, so callers must read ApplyResult to
            // tell outcomes apart.
            isSuccess = true;
            ApplyResult = msg.Result;
            Stop();
        }
    }
}

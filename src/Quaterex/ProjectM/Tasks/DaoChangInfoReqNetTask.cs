/*
 * Sends a DaoChang information request through the player context and finishes when the matching
 * acknowledgement event fires.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 道场信息请求网络任务
    /// </summary>
    class DaoChangInfoReqNetTask : NetworkTransactionTask
    {
        public DaoChangInfoReqNetTask()
            : base(typeof(DaoChangInfoReqNetTask).Name)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnDaoChangInfoAck += OnDaoChangInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Detaches in the reverse order of RegisterNetworkEvent, removing this handler before
            // the base teardown runs.
            GameClient.instance.playerContext.EventOnDaoChangInfoAck -= OnDaoChangInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnDaoChangInfoReq();
        }

        /// <summary>
        /// The message contents are neither read nor stored here. The arrival of any reply alone
        /// sets success and ends the task.
        /// </summary>
        private void OnDaoChangInfoAck(DaoChangInfoAck msg)
        {
            isSuccess = true;
            Stop();
        }
    }
}

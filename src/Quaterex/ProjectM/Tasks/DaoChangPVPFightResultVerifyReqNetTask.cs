/*
 * Sends a verification request for a DaoChang PVP fight result for the user id given at
 * construction. It waits for the player context's acknowledgement event, keeps the whole reply in
 * Msg and stops.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 道场Pvp战斗校验网络任务
    /// </summary>
    class DaoChangPVPFightResultVerifyReqNetTask : NetworkTransactionTask
    {
        public DaoChangPVPFightResultVerifyAck Msg { get; private set; }

        /// <summary>
        /// Fixed at construction and passed unchanged to the request each time StartNetWorking
        /// runs.
        /// </summary>
        private string _userId;
        public DaoChangPVPFightResultVerifyReqNetTask(string userId)
            : base(typeof(DaoChangPVPFightResultVerifyReqNetTask).Name)
        {
            _userId = userId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnDaoChangPVPFightResultVerifyAck += OnDaoChangPVPFightResultVerifyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDaoChangPVPFightResultVerifyAck -= OnDaoChangPVPFightResultVerifyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnDaoChangPVPFightResultVerifyReq(_userId);
        }

        private void OnDaoChangPVPFightResultVerifyAck(DaoChangPVPFightResultVerifyAck msg)
        {
            // A non-negative Result means success, so 0 or 3 pass and -1 fails. The full reply is
            // stored either way so callers can inspect it.
            isSuccess = msg.Result >= 0 ? true : false;
            Msg = msg;
            Stop();
        }
    }
}

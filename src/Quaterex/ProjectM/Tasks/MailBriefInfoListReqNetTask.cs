/*
 * Requests the brief mail list and ends when the reply comes. The ack handler is hooked before the
 * send and unhooked in the reverse order, and it reads nothing from the ack.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Requests the mail list; any reply counts as success.
    /// </summary>
    class MailBriefInfoListReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Uses the base constructor with only a name, while the guild requests also pass 0 and
        /// 10f.
        /// </summary>
        public MailBriefInfoListReqNetTask()
            : base(typeof(MailBriefInfoListReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMailBriefInfoListAck += OnMailBriefInfoListAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMailBriefInfoListAck -= OnMailBriefInfoListAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMailBriefInfoListReq();
        }

        private void OnMailBriefInfoListAck(MailBriefInfoListAck ack)
        {
            isSuccess = true;
            Stop();
        }
    }
}

/*
 * Requests a DaoChang challenge-count purchase. The handler is attached to the player context's
 * acknowledgement event before the request is sent, and the reply's code both decides success and
 * is kept in Result.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 道场增加挑战请求任务
    /// </summary>
    class DaoChangChallengeCountPurchaseReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Holds the raw reply code, set even when the task ends marked as failed.
        /// </summary>
        public int Result { get; private set; }

        public DaoChangChallengeCountPurchaseReqNetTask()
            : base(typeof(DaoChangChallengeCountPurchaseReqNetTask).Name)
        {
        
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnDaoChangChallengeCountPurchaseAck += OnDaoChangChallengeCountPurchaseAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDaoChangChallengeCountPurchaseAck -= OnDaoChangChallengeCountPurchaseAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnDaoChangChallengeCountPurchaseReq();
        }

        private void OnDaoChangChallengeCountPurchaseAck(DaoChangChallengeCountPurchaseAck msg)
        {
            // Only a Result of exactly -4 marks failure. Any other value, including other negative
            // ones, is treated as success.
            isSuccess = (msg.Result != -4);
            Result = msg.Result;
            Stop();
        }
    }
}

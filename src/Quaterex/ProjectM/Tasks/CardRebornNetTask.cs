/*
 * Asks the server to reborn one card by instance id and completes when the reborn reply arrives
 * through the player context event. The task subscribes its handler during registration and sends
 * the request once networking starts. It stores the reply in Ack for callers to read after the
 * task ends.
 */
using Quaterex.ProjectM.Core;

using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class CardRebornNetTask : NetworkTransactionTask
    {
        private ulong _cardInstanceId;
        public CardRebornAck Ack;
        public CardRebornNetTask(ulong cardInstanceId)
            : base(typeof(CardRebornNetTask).Name)
        {
            this._cardInstanceId = cardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnCardRebornAck += OnCardRebornAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnCardRebornAck -= OnCardRebornAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.OnCardRebornReq(_cardInstanceId);
        }

        void OnCardRebornAck(CardRebornAck ack)
        {
            this.isSuccess = (ack.Result == 0);
            this.Ack = ack;

            if (Ack != null)
            {
                if (Ack.Result == -100)
                {
                    // Result -100 diverts to the return-to-login path and skips Stop; any other
                    // Result ends the task, with success only when Result is 0.
                    ReturnToLoginByDirtyData();

                    return;
                }
            }

            this.isSuccess = (Ack.Result == 0);

            Stop();
       }
    }
}

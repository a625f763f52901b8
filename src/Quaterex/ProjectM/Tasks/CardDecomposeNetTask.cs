/*
 * Sends a card decompose request for a list of instance ids and waits for the matching reply from
 * the shared player context. Registration hooks the reply handler, StartNetWorking sends the
 * request, and the handler records the reply and ends the task.
 */
using System.Collections.Generic;


using Quaterex.ProjectM.Core;

using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 卡牌分解
    /// </summary>
    class CardDecomposeNetTask : NetworkTransactionTask
    {
        List<ulong> _instanceIdList;
        public CardSacrificeAck Ack;
        public CardDecomposeNetTask(List<ulong> instanceIdList)
            : base(typeof(CardDecomposeNetTask).Name)
        {
            this._instanceIdList = instanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            // The handler is subscribed after the base registration and removed before the base
            // unregistration, so it is attached only between those two steps.
            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnCardDecomposeAck += OnCardDecomposeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnCardDecomposeAck -= OnCardDecomposeAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.OnCardDecomposeReq(_instanceIdList);
        }

        void OnCardDecomposeAck(CardSacrificeAck ack)
        {
            this.isSuccess = (ack.Result == 0);
            this.Ack = ack;
        
            if (Ack != null)
            {
                // A Result of -100 hands off to ReturnToLoginByDirtyData and returns early, so
                // Stop is not called and isSuccess stays false from the earlier assignment.
                if (Ack.Result == -100)
                {
                    ReturnToLoginByDirtyData();

                    return;
                }
            }

            this.isSuccess = (Ack.Result == 0);
            
            Stop();
       }
    }
}

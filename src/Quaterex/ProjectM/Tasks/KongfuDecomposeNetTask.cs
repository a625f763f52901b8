/*
 * Sends a kongfu decompose request for a list of instance ids and completes when the player
 * context raises the kongfu decompose reply. Subscribing, sending and handling the reply follow
 * the same order as the card and equipment decompose tasks.
 */
using System.Collections.Generic;


using Quaterex.ProjectM.Core;

using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuDecomposeNetTask : NetworkTransactionTask
    {
        List<ulong> _instanceIdList;
        public KongfuDecomposeAck Ack;
        public KongfuDecomposeNetTask(List<ulong> instanceIdList)
            : base(typeof(KongfuDecomposeNetTask).Name)
        {
            this._instanceIdList = instanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnKongfuDecomposeAck += OnKongfuDecomposeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // The handler is removed before the base unregistration, which reverses the
            // registration order.
            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnKongfuDecomposeAck -= OnKongfuDecomposeAck;

            base.UnregisterNetworkEvent();
        }
        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.OnKongfuDecompose(_instanceIdList);
        }

        void OnKongfuDecomposeAck(KongfuDecomposeAck ack)
        {
            this.isSuccess = (ack.Result == 0);
            this.Ack = ack;

            if (Ack != null)
            {
                if (Ack.Result == -100)
                {
                    // Result -100 leaves through the return-to-login path without Stop; every
                    // other Result stops the task, succeeding only at 0.
                    ReturnToLoginByDirtyData();

                    return;
                }
            }

            this.isSuccess = (Ack.Result == 0);

             Stop();
        }
    }
}

/*
 * Sends an equipment decompose request for a list of instance ids and finishes when the equipment
 * decompose reply comes back through the player context. Its flow matches the other decompose
 * tasks: subscribe, send, then record the reply in Ack and stop.
 */
using System.Collections.Generic;


using Quaterex.ProjectM.Core;

using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class EquipDecomposeNetTask : NetworkTransactionTask
    {
        List<ulong> _instanceIdList;
        public EquipDecomposeAck Ack;
        public EquipDecomposeNetTask(List<ulong> instanceIdList)
            : base(typeof(EquipDecomposeNetTask).Name)
        {
            this._instanceIdList = instanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnEquipDecomposeAck += OnEquipDecomposeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnEquipDecomposeAck -= OnEquipDecomposeAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.OnEquipDecompose(_instanceIdList);
        }

        void OnEquipDecomposeAck(EquipDecomposeAck ack)
        {
            this.isSuccess = (ack.Result == 0);
            // Ack is kept whatever the outcome, so callers can still read Result after a failed
            // decompose.
            this.Ack = ack;

            if (Ack != null)
            {
                if (Ack.Result == -100)
                {
                    // With Result -100 the task returns to login and never calls Stop. For
                    // example, Result 0 sets isSuccess true and stops, while Result 5 stops with
                    // isSuccess false.
                    ReturnToLoginByDirtyData();

                    return;
                }
            }

            this.isSuccess = (Ack.Result == 0);

             Stop();
        }
    }
}

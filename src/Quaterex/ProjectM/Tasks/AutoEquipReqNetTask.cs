/*
 * Requests an auto-equip for the slot held in slotIndex and exposes both a pass or fail flag and
 * the raw server code. The ack handler sets isSuccess and Result and then calls Stop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class AutoEquipReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Set this field before the task starts, because the constructor takes no slot and
        /// StartNetWorking reads it. If it is never set, the request sends slot 0.
        /// </summary>
        public uint slotIndex;

        public int Result { get; private set; }

        public AutoEquipReqNetTask() : base(typeof(AutoEquipReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAutoEquipAck += this.OnAutoEquipAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAutoEquipAck -= this.OnAutoEquipAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnAutoEquipReq(slotIndex);
        }

        void OnAutoEquipAck(AutoEquipAck ack)
        {
            // Zero means success. Result keeps the exact code, so an ack of 4 yields isSuccess
            // false and Result 4.
            isSuccess = ack.Result == 0;
            Result = ack.Result;
            Stop();
        }
    }
}

/*
 * Asks the server to auto-equip for the slot in SlotIndex and records the outcome.
 * RegisterNetworkEvent subscribes the ack handler, StartNetWorking sends the request, and the
 * handler sets isSuccess, keeps the raw code in Result and calls Stop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class AccompanyAutoEquipReqNetTask : NetworkTransactionTask
    {
        public uint SlotIndex;
        /// <summary>
        /// Raw result code from the ack. Zero means success, so an ack with Result 5 leaves
        /// isSuccess false and Result 5 for the caller to inspect.
        /// </summary>
        public int Result { get; private set; }

        public AccompanyAutoEquipReqNetTask(uint slotIndex) : base(typeof(AccompanyAutoEquipReqNetTask).Name)
        {
            this.SlotIndex = slotIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyAutoEquipAck += this.OnAccompanyAutoEquipAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Unsubscribes before calling base, which reverses the order used in
            // RegisterNetworkEvent.
            GameClient.instance.playerContext.EventOnAccompanyAutoEquipAck -= this.OnAccompanyAutoEquipAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnAccompanyAutoEquipReq(SlotIndex);
        }

        void OnAccompanyAutoEquipAck(AccompanyAutoEquipAck ack)
        {
            isSuccess = ack.Result == 0;
            Result = ack.Result;
            Stop();
        }
    }
}

/*
 * Asks the server to clear the equipment at _equipIndex for the card at _masterCardIndex and
 * reports whether the server accepted the request. The constructor stores both indices, and
 * StartNetWorking sends them. The ack handler, added in RegisterNetworkEvent and removed in
 * UnregisterNetworkEvent, sets isSuccess from the reply and calls Stop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex;

namespace Quaterex.ProjectM.Tasks
{
    internal class AccompanyEquipUnSetReqNetTask : NetworkTransactionTask
    {
        private int _masterCardIndex;
        private int _equipIndex;

        public AccompanyEquipUnSetReqNetTask(int masterCardIndex, int equipIndex) :
            base(typeof(AccompanyEquipUnSetReqNetTask).Name)
        {
            _masterCardIndex = masterCardIndex;
            _equipIndex = equipIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyEquipUnSetAck += this.OnAccompanyEquipUnSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // The handler is removed before the base teardown, which mirrors the setup order.
            GameClient.instance.playerContext.EventOnAccompanyEquipUnSetAck -= this.OnAccompanyEquipUnSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamAccompanyEquipUnSet(_masterCardIndex, _equipIndex);
        }

        void OnAccompanyEquipUnSetAck(AccompanyEquipUnSetAck msg)
        {
            Debug.Log("AccompanyEquipUnSetReqNetTask AccompanyEquipUnSetAck");
            // A reply of 0 gives isSuccess true, and any nonzero code gives false. The code is not
            // stored, so the reason for a failure is lost after this point.
            if (msg.Result == 0)
            {
                this.isSuccess = true;
            }
            else
            {
                this.isSuccess = false;
            }

            this.Stop();
        }
    }
}

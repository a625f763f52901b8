/*
 * Sends a request to place kongfu instance _kongfuInsId at _kongfuIndex for the card at
 * _masterCardIndex, then records whether the server accepted it. The flow matches the equipment
 * set task: the handler is subscribed in RegisterNetworkEvent, the request goes out in
 * StartNetWorking, and the handler sets isSuccess and then calls Stop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex;

namespace Quaterex.ProjectM.Tasks
{
    internal class AccompanyKongfuSetReqNetTask : NetworkTransactionTask
    {
        private int _masterCardIndex;
        private int _kongfuIndex;
        private ulong _kongfuInsId;

        public AccompanyKongfuSetReqNetTask(int masterCardIndex, int kongfuIndex, ulong kongfuInsId) :
            base(typeof(AccompanyKongfuSetReqNetTask).Name)
        {
            _masterCardIndex = masterCardIndex;
            _kongfuIndex = kongfuIndex;
            _kongfuInsId = kongfuInsId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyKongfuSetAck += this.OnAccompanyKongfuSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Removes this handler first and then calls base, the reverse of RegisterNetworkEvent.
            GameClient.instance.playerContext.EventOnAccompanyKongfuSetAck -= this.OnAccompanyKongfuSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamChangeAccompanyKongfu(_masterCardIndex, _kongfuIndex,
                _kongfuInsId);
        }

        void OnAccompanyKongfuSetAck(AccompanyKongfuSetAck msg)
        {
            Debug.Log("AccompanyKongfuSetReqNetTask AccompanyKongfuSetAck");
            // Zero is the only success value, so a reply of 2 or -1 both fail the task. Only the
            // boolean outcome is kept.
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

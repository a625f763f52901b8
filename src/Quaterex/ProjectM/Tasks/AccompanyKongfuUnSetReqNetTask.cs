/*
 * Asks the server to clear the kongfu at _kongfuIndex for the card at _masterCardIndex and turns
 * its reply into pass or fail. The constructor captures both indices, and StartNetWorking passes
 * them straight to the player context. The ack handler subscribed in RegisterNetworkEvent sets
 * isSuccess and calls Stop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex;

namespace Quaterex.ProjectM.Tasks
{
    internal class AccompanyKongfuUnSetReqNetTask : NetworkTransactionTask
    {
        private int _masterCardIndex;
        private int _kongfuIndex;

        public AccompanyKongfuUnSetReqNetTask(int masterCardIndex, int kongfuIndex) :
            base(typeof(AccompanyKongfuUnSetReqNetTask).Name)
        {
            _masterCardIndex = masterCardIndex;
            _kongfuIndex = kongfuIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyKongfuUnSetAck += this.OnAccompanyKongfuUnSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Unsubscribes before the base teardown, which keeps teardown the mirror of setup.
            GameClient.instance.playerContext.EventOnAccompanyKongfuUnSetAck -= this.OnAccompanyKongfuUnSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamAccompanyKongfuUnSet(_masterCardIndex, _kongfuIndex);
        }

        void OnAccompanyKongfuUnSetAck(AccompanyKongfuUnSetAck msg)
        {
            Debug.Log("AccompanyKongfuUnSetReqNetTask AccompanyKongfuUnSetAck");
            // Success only when the code is 0. Any other value sets isSuccess false, and the code
            // is dropped.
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

/*
 * Sends a request to put equipment instance _equipInsId at _equipIndex for the card at
 * _masterCardIndex, then turns the server reply into pass or fail. The constructor only stores the
 * three values, and StartNetWorking forwards them unchanged. The handler added in
 * RegisterNetworkEvent sets isSuccess and calls Stop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex;

namespace Quaterex.ProjectM.Tasks
{
    internal class AccompanyEquipSetReqNetTask : NetworkTransactionTask
    {
        private int _masterCardIndex;
        private int _equipIndex;
        private ulong _equipInsId;

        public AccompanyEquipSetReqNetTask(int masterCardIndex, int equipIndex, ulong equipInsId) :
            base(typeof(AccompanyEquipSetReqNetTask).Name)
        {
            _masterCardIndex = masterCardIndex;
            _equipIndex = equipIndex;
            _equipInsId = equipInsId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyEquipSetAck += this.OnAccompanyEquipSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Teardown runs in the reverse order of RegisterNetworkEvent: this task's handler is
            // removed first, then the base teardown runs.
            GameClient.instance.playerContext.EventOnAccompanyEquipSetAck -= this.OnAccompanyEquipSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamChangeAccompanyEquip(_masterCardIndex, _equipIndex,
                _equipInsId);
        }

        void OnAccompanyEquipSetAck(AccompanyEquipSetAck msg)
        {
            Debug.Log("AccompanyEquipSetReqNetTask AccompanyEquipSetAck");
            // Only a zero code counts as success, and any other value fails the task. Unlike the
            // auto-equip tasks, the code itself is not kept, so callers see only isSuccess.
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

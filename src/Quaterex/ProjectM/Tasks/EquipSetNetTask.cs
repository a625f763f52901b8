/*
 * Sends one equipment change for a battle-team card and ends on the EquipSetAck, with Result 0 as
 * success and Stop on every ack.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Asks the server to put an equipment at one place of a battle-team card and finishes when the
    /// matching ack arrives.
    /// </summary>
    internal class EquipSetNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Only its BattleTeamSlotIndex is used, read when the request goes out rather than at
        /// construction; a null card throws there.
        /// </summary>
        private ClientCardInfo _cardInfo;
        /// <summary>
        /// Place on the card the equipment goes into, passed through unchanged.
        /// </summary>
        private int _index;
        private ulong _equipInstanceId;

        public EquipSetNetTask(ClientCardInfo cardInfo, int index, ulong equipInstanceId)
            : base(typeof(EquipSetNetTask).Name, 0, 10.0f, false)
        {
            _cardInfo = cardInfo;
            _index = index;
            _equipInstanceId = equipInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipSetAck += this.OnEquipSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipSetAck -= this.OnEquipSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamChangeEquip(_cardInfo.BattleTeamSlotIndex, _index, _equipInstanceId);
        }

        private void OnEquipSetAck(EquipSetAck msg)
        {
            // isSuccess is set before Stop so onStop handlers see the final value.
            this.isSuccess = msg.Result == 0;
            this.Stop();
        }
    }
}

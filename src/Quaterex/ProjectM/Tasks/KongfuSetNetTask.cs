/*
 * Asks the server to put a kongfu instance into one slot of a card's battle team and waits for the
 * answer. When started, the task listens for the player context's kongfu-set event and sends the
 * change with the card's team slot index, the target index and the instance id. The reply counts
 * as success only for result code 0, and then the task stops; the matching override removes the
 * handler.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    internal class KongfuSetNetTask : NetworkTransactionTask
    {
        private ClientCardInfo _cardInfo;
        private int _index;
        private ulong _kongfuInstanceId;

        public KongfuSetNetTask(ClientCardInfo cardInfo, int index, ulong kongfuInstanceId)
            : base(PMCommon.GetTypeName<EquipSetNetTask>(), 0, 10.0f, false)
        {
            _cardInfo = cardInfo;
            _index = index;
            _kongfuInstanceId = kongfuInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuSetAck += this.OnKongfuSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuSetAck -= this.OnKongfuSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamChangeKongfu(_cardInfo.BattleTeamSlotIndex, _index, _kongfuInstanceId);
        }

        private void OnKongfuSetAck(Protocol.KongfuSetAck msg)
        {
            Debug.Log("KongfuSetNetTask OnKongfuSetAck");
            if (msg.Result == 0)
            {
                this.isSuccess = true;
            }
            else
            {
                this.isSuccess = false;
            }
            // Stop runs on either outcome, so a caller's onStop handler sees isSuccess already
            // set.
            this.Stop();
        }
    }
}

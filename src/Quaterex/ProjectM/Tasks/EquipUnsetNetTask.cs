/*
 * Sends an equip-unset request for one slot of a card through the shared player context and waits
 * for the acknowledgement event, which the register and unregister overrides attach and detach;
 * the handler turns the reply's result code into isSuccess and stops the task.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
	/// <summary>
	/// 装备卸下网络事物任务
	/// </summary>
	class EquipUnsetNetTask : NetworkTransactionTask
	{
		private ClientCardInfo _cardInfo;
		private int _equipIndex;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="cardInfo">卡牌信息对象</param>
		/// <param name="equipIndex">卸下装备位置槽</param>
		public EquipUnsetNetTask(ClientCardInfo cardInfo, int equipIndex)
			: base(typeof(EquipUnsetNetTask).Name, 0, 10f, false, null)

		{
			_cardInfo = cardInfo;
			_equipIndex = equipIndex;
		}

		protected override void RegisterNetworkEvent()
		{
			 base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipUnSetAck += OnEquipUnsetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnEquipUnSetAck -= OnEquipUnsetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			 base.StartNetWorking();
            // The card is addressed by its battle-team slot index, paired with the equipment slot
            // given at construction.
            GameClient.instance.playerContext.OnBattleTeamEquipUnSet(_cardInfo.BattleTeamSlotIndex, _equipIndex);
		}

        private void OnEquipUnsetAck(EquipUnSetAck msg)
        {
			Debug.Log("EquipUnsetNetTask OnEquipUnsetAck");
            // Only a result of zero counts as success.
            if (msg.Result == 0)
            {
                isSuccess = true;
            }
            else
            {
                isSuccess = false;
            }
            
            Stop();
        }
        
	}
}

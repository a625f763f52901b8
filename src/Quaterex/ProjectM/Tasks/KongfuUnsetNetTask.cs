/*
 * Same request-and-acknowledge flow as equipment removal, but for a kongfu slot: StartNetWorking
 * sends the unset request for the card's battle-team slot, and the KongfuUnSetAck handler records
 * success from the result code and stops the task.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
	/// <summary>
	/// 卡牌功夫卸下网络请求任务类
	/// </summary>
	class KongfuUnsetNetTask : NetworkTransactionTask
	{
        private ClientCardInfo _cardInfo;
        private int _kongfuIndex;
		/// <summary>
		/// 构造函数
		/// </summary>
        /// <param name="cardInfo">卡牌信息对象</param>
		/// <param name="kongfuIndex">卸载位置槽</param>
		public KongfuUnsetNetTask(ClientCardInfo cardInfo, int kongfuIndex)
			: base(typeof(KongfuUnsetNetTask).Name, 0, 10f, false, null)
		{
			_cardInfo = cardInfo;
            _kongfuIndex = kongfuIndex;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnKongfuUnSetAck += OnKongfuUnsetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			// Detaches before the base cleanup, the reverse of the order used when registering.
			GameClient.instance.playerContext.EventOnKongfuUnSetAck -= OnKongfuUnsetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			 base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamKongfuUnSet(_cardInfo.BattleTeamSlotIndex, _kongfuIndex);
		}

		private void OnKongfuUnsetAck(KongfuUnSetAck msg)
		{
			Debug.Log("KongfuUnsetNetTask OnKongfuUnsetAck");
			// Zero means success; every other result code marks the task failed before Stop.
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

/*
 * Requests a timed reward from the server and exposes the items that come back. StartNetWorking
 * sends the request. The ack handler subscribed in RegisterNetworkEvent sets isSuccess from
 * Result, copies the item list and calls Stop.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.Tasks
{
class TimeRewardReqNetTask : NetworkTransactionTask
	{
        public TimeRewardReqNetTask()
			: base(typeof(TimeRewardReqNetTask).Name, 0)
		{}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnTimeRewardAck += this.OnTimeRewardAck;
		}
		
		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnTimeRewardAck-= this.OnTimeRewardAck;
			base.UnregisterNetworkEvent();
		}

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnTimeRewardReq();
        }

        void OnTimeRewardAck(TimeRewardAck ack)
		{
			isSuccess = ack.Result == 0;
			// ItemList is taken from the reply even when Result is nonzero and isSuccess is false.
			ItemList = ack.ItemList;
			
			Stop();
		}

        /// <summary>
        /// Stays null until an ack has been handled.
        /// </summary>
        public List<ProDropItemInfo> ItemList = null;
	}
}

/*
 * Sends a mall purchase for MallItemID and PurchaseCount, which the caller sets before Start, and
 * keeps the server's reply. The reply handler stores the whole acknowledgment in Ack and copies
 * its result code to Result. It counts success only for code 0 and stops the task, so onStop
 * handlers can read all three.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    internal class MallItemBuyReqNetTask : NetworkTransactionTask
    {
        public int Result
        {
            get;
            set;
        }

        public MallItemPurchaseAck Ack
        {
            get;
            private set;
        }

        public int MallItemID
        {
            get;
            set;
        }

        public int PurchaseCount
        {
            get;
            set;
        }

        public MallItemBuyReqNetTask() :
            base(PMCommon.GetTypeName<MallItemBuyReqNetTask>(), 0, 10.0f)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMallItemBuyAck += OnMallItemBuyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallItemBuyAck -= OnMallItemBuyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The properties are read at send time, so changes made after this call are not sent.
            GameClient.instance.playerContext.OnMallItemPurchaseReq(MallItemID, PurchaseCount);
        }

        private void OnMallItemBuyAck(MallItemPurchaseAck ack)
        {
            Ack = ack;
            Result = ack.Result;
            isSuccess = (ack.Result == 0);
            Stop();
        }
    }
}

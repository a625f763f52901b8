/*
 * Asks the server to reform one kongfu instance and finishes when the matching acknowledgement
 * arrives through the shared player context. The ack handler is subscribed while the task's
 * network events are registered. It sets isSuccess, stores the reply in Msg and stops the task.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class KongfuReformReqNetTask : NetworkTransactionTask
    {
        private ulong _kongfuInstanceId;
        private List<ulong> _costKongfuList = new List<ulong>();

        public KongfuReformReqNetTask(ulong kongfuInstanceId) : base(typeof (KongfuReformReqNetTask).Name)
        {
            _kongfuInstanceId = kongfuInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuReformAck += OnKongfuReformAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuReformAck -= OnKongfuReformAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnKongfuReform(_kongfuInstanceId);
        }

        /// <summary>
        /// 游戏服务器返回信息的处理函数
        /// </summary>
        private void OnKongfuReformAck(KongfuReformAck msg)
        {
            // Only a result code of 0 counts as success, unlike the enhance task, which also
            // accepts -4; the reply is stored regardless so callers can inspect a failure.
            isSuccess = msg.Result == 0;
            this.Msg = msg;
            Stop();
        }

        public KongfuReformAck Msg
        {
            get;
            private set;
        }
    }
}

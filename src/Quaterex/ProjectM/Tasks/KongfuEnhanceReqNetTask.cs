/*
 * Sends an enhance request for one kongfu instance, consuming the listed kongfus, and waits for
 * the server's acknowledgement on the shared player context. The ack handler is hooked onto the
 * player context while network events are registered. It records the outcome and reply, then stops
 * the task, after which callers read isSuccess and Msg.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class KongfuEnhanceReqNetTask : NetworkTransactionTask
    {
        private ulong _kongfuInstanceId;
        private List<ulong> _costKongfuList = new List<ulong>();

        public KongfuEnhanceReqNetTask(ulong kongfuInstanceId, List<ulong> costKongfus) : base(typeof (KongfuEnhanceReqNetTask).Name)
        {
            _kongfuInstanceId = kongfuInstanceId;
            // The ids are copied into the task's own list, so later changes to the caller's list
            // do not alter the request.
            _costKongfuList.AddRange(costKongfus);
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuEnhanceAck += OnKongfuEnhanceAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuEnhanceAck -= OnKongfuEnhanceAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnKongfuEnhance(_kongfuInstanceId,_costKongfuList);
        }

        /// <summary>
        /// 游戏服务器返回信息的处理函数
        /// </summary>
        private void OnKongfuEnhanceAck(KongfuEnhanceAck msg)
        {
            // A result code of -4 is counted as success alongside 0; every other code is a
            // failure, and Msg is kept either way.
            isSuccess = msg.Result == 0 || msg.Result == -4;
            this.Msg = msg;
            Stop();
        }

        public KongfuEnhanceAck Msg
        {
            get;
            private set;
        }
    }
}

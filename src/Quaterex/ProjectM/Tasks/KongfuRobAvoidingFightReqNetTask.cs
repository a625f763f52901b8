/*
 * Sends the kongfu rob avoiding-fight request, which carries no parameters, and completes when the
 * server's ack event fires on the shared player context. The handler sets isSuccess from the
 * result code, keeps the reply in Msg and stops the task. The message box task then reads
 * isSuccess and isRelogin from it once it has stopped.
 */
using Quaterex.ProjectM.Core;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class KongfuRobAvoidingFightReqNetTask : NetworkTransactionTask
    {
        public KongfuRobAvoidingFightReqNetTask() : base(typeof(KongfuRobAvoidingFightReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuRobAvoidingFightAck += OnKongfuRobAvoidingFightAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuRobAvoidingFightAck -= OnKongfuRobAvoidingFightAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnKongfuRobAvoidingFightReq();
        }

        /// <summary>
        /// 游戏服务器返回信息的处理函数
        /// </summary>
        private void OnKongfuRobAvoidingFightAck(KongfuRobAvoidingFightAck msg)
        {
            Debug.Log("KongfuRobAvoidingFightReqNetTask KongfuRobAvoidingFightAck");

            // Only result 0 is success; the reply is kept in Msg for failures too, so callers can
            // inspect it.
            isSuccess = msg.Result == 0;
            this.Msg = msg;
            Stop();
        }

        public KongfuRobAvoidingFightAck Msg
        {
            get;
            private set;
        }
    }
}

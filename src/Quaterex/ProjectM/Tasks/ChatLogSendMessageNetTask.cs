/*
 * Sends one chat message as a network transaction. The constructor keeps chat type, user id and
 * content; StartNetWorking sends them with OnUserChatReq; the UserChatAck handler marks success as
 * Result == 0, copies the raw code into Result and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class ChatLogSendMessageNetTask : NetworkTransactionTask
    {
        private int _chatType;
        private string _userID;
        private string _content;
        /// <summary>
        /// Raw result code from the ack, so callers can branch on specific failure codes; it keeps
        /// its initial 0 if the task stops without an ack.
        /// </summary>
        public int Result = 0;
        public ChatLogSendMessageNetTask(int chatType, string userID, string content)
            : base(typeof(ChatLogSendMessageNetTask).Name,0)
        {
            _chatType = chatType;
            _userID = userID;
            _content = content;
        }

        // @ 自动注册和反注册网络事件
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnUserChatAck += OnUserChatAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnUserChatAck -= OnUserChatAck;
            base.UnregisterNetworkEvent();
        }

        // @ 子类重载实现，发送相应网络请求
        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnUserChatReq(_chatType, _userID, _content);
        }

        // @ 网络处理流程
        void OnUserChatAck(UserChatAck ack)
        {
            isSuccess = ack.Result == 0;
            Result = ack.Result;
            Stop();
        }
    }
}

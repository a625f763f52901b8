using System;
using System.Collections.Generic;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The Chat area: the chat request and its ack, the pushed messages kept as the chat log, the
    /// new-message mark and the send cooldown's clock.
    /// </summary>
    public partial class PlayerContext
    {
        /// <summary>
        /// Lines kept, as many as the chat screen shows.
        /// </summary>
        public const int ChatLogMaxCount = 50;

        private void RegisterChatHandlers()
        {
            Register<UserChatAck>(msg => Raise(EventOnUserChatAck, msg));
            Register<UserChatInfoNtf>(OnUserChatInfoNtf);
        }

        public event Action<UserChatAck> EventOnUserChatAck;
        public event Action<UserChatInfoNtf> EventOnUserChatInfoNtf;

        /// <summary>
        /// A system line was added to the chat log (no message of this version brings one).
        /// </summary>
#pragma warning disable 67
        public event Action EventOnPlayerAnnouncementNtf;
#pragma warning restore 67

        /// <summary>
        /// hasNewChatLog may have changed.
        /// </summary>
        public event Action EventOnChatStateUpdate;

        private readonly List<ChatLogItem> _chatLogWordAndSystem = new List<ChatLogItem>();
        private float? _lastSendMessageTime;

        /// <summary>
        /// A line came while the chat screen was not open; the chat screen clears it.
        /// </summary>
        public bool hasNewChatLog { get; set; }

        /// <summary>
        /// Seconds since the last send (game time); very large before the first.
        /// </summary>
        public float lastSendMessageTime
        {
            get { return _lastSendMessageTime.HasValue ? Time.time - _lastSendMessageTime.Value : float.MaxValue; }
        }

        public void OnUserChatReq(int chatType, string userID, string content)
        {
            Send(new UserChatReq { ChatType = chatType, UserID = userID, Content = content });
        }

        public void ClearLastSendMessageTime()
        {
            _lastSendMessageTime = Time.time;
        }

        public bool HasNewTag_ChatLog()
        {
            return hasNewChatLog;
        }

        public void UpdateChatState()
        {
            Raise(EventOnChatStateUpdate);
        }

        /// <summary>
        /// The word and system lines, oldest first.
        /// </summary>
        public List<ChatLogItem> GetChatLogWordAndSytemItemList()
        {
            return new List<ChatLogItem>(_chatLogWordAndSystem);
        }

        /// <summary>
        /// The newest line, or null.
        /// </summary>
        public ChatLogItem GetOneChatLogItem()
        {
            return _chatLogWordAndSystem.Count == 0 ? null : _chatLogWordAndSystem[_chatLogWordAndSystem.Count - 1];
        }

        private void OnUserChatInfoNtf(UserChatInfoNtf ntf)
        {
            AddChatLog(new ChatLogItem(ntf));
            Raise(EventOnUserChatInfoNtf, ntf);
            UpdateChatState();
        }

        private void AddChatLog(ChatLogItem item)
        {
            _chatLogWordAndSystem.Add(item);
            if (_chatLogWordAndSystem.Count > ChatLogMaxCount)
            {
                _chatLogWordAndSystem.RemoveAt(0);
            }
            Task chat = UITaskManager.Instance.GetUITask("ChatLogUITask");
            if (chat == null || chat.state != TaskState.Running)
            {
                hasNewChatLog = true;
            }
        }
    }
}

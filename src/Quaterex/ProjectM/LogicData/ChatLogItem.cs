using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// One line of the chat log: a player's message as the server pushed it.
    /// </summary>
    public class ChatLogItem
    {
        /// <summary>
        /// Word is the default channel, 0.
        /// </summary>
        public enum ChatLogType
        {
            Word,
            System,
            Society,
            Private,
        }

        public ChatLogType chatMessageType;
        public UserChatInfoNtf userMessage;

        public ChatLogItem(UserChatInfoNtf ntf)
        {
            this.userMessage = ntf;
            // Chat types on the wire: 1 word, 2 society, 3 private.
            switch (ntf.ChatType)
            {
                case 2:
                    this.chatMessageType = ChatLogType.Society;
                    break;
                case 3:
                    this.chatMessageType = ChatLogType.Private;
                    break;
                default:
                    this.chatMessageType = ChatLogType.Word;
                    break;
            }
        }

        /// <summary>
        /// The channel's name from the string table ("ChatChannel_Word", ...).
        /// </summary>
        public string GetChanleName()
        {
            string id = "ChatChannel_" + this.chatMessageType;
            return LogicDataHelper.ConfigDataLoader.GetStringTableInfo(id, this.chatMessageType.ToString()).Value;
        }

        public string GetContent()
        {
            return this.userMessage.Content;
        }
    }
}

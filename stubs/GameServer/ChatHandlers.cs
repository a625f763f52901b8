// Stand-in for the game server: chat, checked and pushed to everyone logged in, the sender too.
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public class ChatHandlers
    {
        public const int ResultTooSoon = -1;
        public const int ResultTooLong = -2;
        public const int ResultBadParameters = -4;

        /// <summary>
        /// Longest message, in characters.
        /// </summary>
        public const int ContentLengthMax = 50;

        /// <summary>
        /// Shortest time between two messages of an account, as the chat screen counts it down.
        /// </summary>
        public static readonly TimeSpan SendGapTime = TimeSpan.FromSeconds(10);

        private readonly Dictionary<string, DateTime> _lastSendTime = new Dictionary<string, DateTime>();

        public static void Register(Server server)
        {
            server.HandleAfterLogin<UserChatReq>(new ChatHandlers().OnUserChatReq);
        }

        /// <summary>
        /// Chat types 1 to 3 (word, society, private); an empty message is a bad parameter.
        /// </summary>
        private void OnUserChatReq(Session session, UserChatReq req)
        {
            UserChatAck ack = new UserChatAck();
            DateTime last;
            DateTime now = DateTime.UtcNow;
            if (string.IsNullOrEmpty(req.Content) || req.Content.Trim().Length == 0 || req.ChatType < 1 || req.ChatType > 3)
            {
                ack.Result = ResultBadParameters;
            }
            else if (req.Content.Length > ContentLengthMax)
            {
                ack.Result = ResultTooLong;
            }
            else if (this._lastSendTime.TryGetValue(session.Account, out last) && now - last < SendGapTime)
            {
                ack.Result = ResultTooSoon;
            }
            session.Send(ack);
            if (ack.Result == 0)
            {
                this._lastSendTime[session.Account] = now;
                session.Server.SendToAll(new UserChatInfoNtf { ChatType = req.ChatType, FromUserName = session.Server.Player.Name, Content = req.Content });
            }
        }
    }
}

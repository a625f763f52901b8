// Stand-in for the game server: login and the player's data at login.
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public static class LoginHandlers
    {
        /// <summary>
        /// The code LoginTask shows as a client version error.
        /// </summary>
        public const int ResultClientVersionError = -4;

        public static void Register(Server server)
        {
            server.Handle<LoginByAuthTokenReq>(OnLoginByAuthTokenReq);
            server.HandleAfterLogin<PlayerInfoReq>(OnPlayerInfoReq);
        }

        /// <summary>
        /// Any account is accepted; the account is the token up to its first ':'. The first login
        /// makes the player, named after the account.
        /// </summary>
        private static void OnLoginByAuthTokenReq(Session session, LoginByAuthTokenReq req)
        {
            LoginByAuthTokenAck ack = new LoginByAuthTokenAck();
            if (req.ClientVersion != session.Server.Data.ClientVersion)
            {
                ack.Result = ResultClientVersionError;
            }
            else
            {
                session.Account = (req.AuthToken ?? string.Empty).Split(':')[0];
                if (session.Server.Player == null)
                {
                    session.Server.Player = Player.Create(session.Account, session.Server.Data);
                }
            }
            session.Send(ack);
        }

        /// <summary>
        /// The player's data, the config check and the end of the login pushes; nothing before login.
        /// </summary>
        private static void OnPlayerInfoReq(Session session, PlayerInfoReq req)
        {
            Player player = session.Server.Player;
            session.Send(player.ToInfoNtf());
            session.Send(player.ToCardListNtf());
            session.Send(player.ToItemListNtf());
            PveHandlers.SendPlayerPveInfo(session);
            MainSceneHandlers.SendPlayerMainSceneInfo(session);
            session.Send(player.ToCardsStateNtf());
            session.Send(session.Server.Data.MakeConfigDataMD5Ntf());
            session.Send(new PlayerInitEndNtf());
        }
    }
}

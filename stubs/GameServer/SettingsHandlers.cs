// Stand-in for the game server: the settings screen's coupon exchange.
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public static class SettingsHandlers
    {
        /// <summary>
        /// SettingsUITask's codes: -2 a code the server does not know, -5 one the player has used.
        /// </summary>
        public const int ResultWrongCode = -2;
        public const int ResultAlreadyUsed = -5;

        /// <summary>
        /// The codes this server gives out, each with the static box (StaticBox.json) it opens.
        /// </summary>
        public static readonly Dictionary<string, int> Coupons = new Dictionary<string, int>
        {
            { "WELCOME2015", 3101 },
        };

        public static void Register(Server server)
        {
            server.Handle<CouponExchangeReq>(OnCouponExchangeReq);
        }

        /// <summary>
        /// A known code not used yet gives its box once; codes are matched as typed.
        /// </summary>
        private static void OnCouponExchangeReq(Session session, CouponExchangeReq req)
        {
            Player player = session.Server.Player;
            CouponExchangeAck ack = new CouponExchangeAck();
            int boxId;
            if (req.Code == null || !Coupons.TryGetValue(req.Code, out boxId))
            {
                ack.Result = ResultWrongCode;
            }
            else if (!player.UsedCoupons.Add(req.Code))
            {
                ack.Result = ResultAlreadyUsed;
            }
            else
            {
                PveHandlers.GiveStaticBox(session, boxId, ack.ItemList);
                session.Send(player.ToInfoNtf());
                session.Send(player.ToItemListNtf());
            }
            session.Send(ack);
        }
    }
}

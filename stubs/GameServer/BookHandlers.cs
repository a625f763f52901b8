// Stand-in for the game server: the card book (gallery) from what the player owns.
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public static class BookHandlers
    {
        public static void Register(Server server)
        {
            server.HandleAfterLogin<GalleryInfoReq>(OnGalleryInfoReq);
        }

        /// <summary>
        /// The config ids, each once, of the player's cards, kongfu and equipment; nothing before login.
        /// </summary>
        private static void OnGalleryInfoReq(Session session, GalleryInfoReq req)
        {
            Player player = session.Server.Player;
            GalleryInfoAck ack = new GalleryInfoAck();
            AddOnce(ack.Cards, player.Cards.ConvertAll(card => card.CardId));
            AddOnce(ack.Kongfu, player.Kongfus.ConvertAll(kongfu => kongfu.KongfuId));
            AddOnce(ack.Equips, player.Equips.ConvertAll(equip => equip.EquipId));
            session.Send(ack);
        }

        private static void AddOnce(List<int> to, List<int> ids)
        {
            foreach (int id in ids)
            {
                if (!to.Contains(id))
                {
                    to.Add(id);
                }
            }
        }
    }
}

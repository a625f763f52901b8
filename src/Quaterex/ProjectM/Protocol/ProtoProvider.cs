using System;
using System.Collections.Generic;
using Ice.LibClient.Protocol;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// The one message id table of the client, shared with the server stand-in. A new message is one
    /// line in Messages with an id of its own: a block of 100 per area, Req n and its Ack n+1.
    /// Ids 90001-90005 (LocalMsgId) are the connection's own and are refused.
    /// </summary>
    public class ProtoProvider : IProtoProvider
    {
        private static readonly KeyValuePair<int, Type>[] Messages = new KeyValuePair<int, Type>[]
        {
            // Login: 1000
            Message(1001, typeof(LoginByAuthTokenReq)),
            Message(1002, typeof(LoginByAuthTokenAck)),
            Message(1003, typeof(PlayerInfoReq)),
            Message(1004, typeof(PlayerInfoNtf)),
            Message(1005, typeof(PlayerCardListNtf)),
            Message(1006, typeof(PlayerItemListNtf)),
            Message(1007, typeof(ConfigDataMD5Ntf)),
            Message(1008, typeof(PlayerInitEndNtf)),
            // Guild: 1100
            Message(1101, typeof(GuildInfoReq)),
            Message(1102, typeof(GuildInfoAck)),
            Message(1103, typeof(GuildCreateReq)),
            Message(1104, typeof(GuildCreateAck)),
            Message(1105, typeof(GuildApplyReq)),
            Message(1106, typeof(GuildApplyAck)),
            Message(1107, typeof(GuildSearchReq)),
            Message(1108, typeof(GuildSearchAck)),
            Message(1109, typeof(GuildEventReq)),
            Message(1110, typeof(GuildEventAck)),
            Message(1111, typeof(GuildResignReq)),
            Message(1112, typeof(GuildResignAck)),
            Message(1113, typeof(GuildPromotionReq)),
            Message(1114, typeof(GuildPromotionAck)),
            Message(1115, typeof(GuildMemberObserveReq)),
            Message(1116, typeof(GuildMemberObserveAck)),
            // DaoChang: 1200 (1201 is kept for DaoChangInfoReq, not written yet)
            Message(1202, typeof(DaoChangInfoAck)),
            Message(1203, typeof(DaoChangApplicationReq)),
            Message(1204, typeof(DaoChangApplicationAck)),
            Message(1205, typeof(DaoChangChallengeCountPurchaseReq)),
            Message(1206, typeof(DaoChangChallengeCountPurchaseAck)),
            Message(1207, typeof(DaoChangPVPFightResultVerifyReq)),
            Message(1208, typeof(DaoChangPVPFightResultVerifyAck)),
            // Pve (levels, sweep, strength, adventure): 1600
            Message(1601, typeof(PlayerPveInfoNtf)),
            Message(1602, typeof(PveBattleStartReq)),
            Message(1603, typeof(PveBattleStartAck)),
            Message(1604, typeof(PveBattleEndReq)),
            Message(1605, typeof(PveBattleEndAck)),
            Message(1606, typeof(InstanceSweepReq)),
            Message(1607, typeof(InstanceSweepAck)),
            Message(1608, typeof(InstanceChallengeRefreshReq)),
            Message(1609, typeof(InstanceChallengeRefreshAck)),
            Message(1610, typeof(StrengthEnergySupplementReq)),
            Message(1611, typeof(StrengthEnergySupplementAck)),
            Message(1612, typeof(ItemUseReq)),
            Message(1613, typeof(ItemUseAck)),
            Message(1614, typeof(PveInstanceStarBonusReq)),
            Message(1615, typeof(PveInstanceStarBonusAck)),
            Message(1616, typeof(AdventrueInfoNtf)),
            Message(1617, typeof(AdventrueInfoReq)),
            Message(1618, typeof(AdventrueInfoAck)),
            Message(1619, typeof(AdventureRoadListReq)),
            Message(1620, typeof(AdventureRoadListAck)),
            Message(1621, typeof(AdventureRoadChoooseReq)),
            Message(1622, typeof(AdventureRoadChoooseAck)),
            Message(1623, typeof(AdventureGetRewardReq)),
            Message(1624, typeof(AdventureGetRewardAck)),
            Message(1625, typeof(AdventureHonourExchangeReq)),
            Message(1626, typeof(AdventureHonourExchangeAck)),
            Message(1627, typeof(AdventureRefreshReq)),
            Message(1628, typeof(AdventureRefreshAck)),
            Message(1629, typeof(AdventureBonusBoxReq)),
            Message(1630, typeof(AdventureBonusBoxAck)),
            // Book: 2600
            Message(2601, typeof(GalleryInfoReq)),
            Message(2602, typeof(GalleryInfoAck)),
            // Chat: 2700
            Message(2701, typeof(UserChatReq)),
            Message(2702, typeof(UserChatAck)),
            Message(2703, typeof(UserChatInfoNtf)),
        };

        private static readonly Dictionary<int, Type> TypeById = new Dictionary<int, Type>();
        private static readonly Dictionary<Type, int> IdByType = new Dictionary<Type, int>();

        /// <summary>
        /// Throws at first use when an id or a type stands twice, or an id is a LocalMsgId.
        /// </summary>
        static ProtoProvider()
        {
            foreach (KeyValuePair<int, Type> message in Messages)
            {
                if (Enum.IsDefined(typeof(LocalMsgId), message.Key))
                {
                    throw new ArgumentException("Message id reserved by LocalMsgId: " + message.Key);
                }
                TypeById.Add(message.Key, message.Value);
                IdByType.Add(message.Value, message.Key);
            }
        }

        private static KeyValuePair<int, Type> Message(int id, Type type)
        {
            return new KeyValuePair<int, Type>(id, type);
        }

        /// <summary>
        /// Null for an id not in the table.
        /// </summary>
        public Type GetTypeById(int vId)
        {
            Type type;
            return TypeById.TryGetValue(vId, out type) ? type : null;
        }

        /// <summary>
        /// 0 for a type not in the table; no message has id 0.
        /// </summary>
        public int GetIdByType(Type vType)
        {
            int id;
            return IdByType.TryGetValue(vType, out id) ? id : 0;
        }
    }
}

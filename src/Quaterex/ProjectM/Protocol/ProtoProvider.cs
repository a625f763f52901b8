/*
 * Maps every client message type to its numeric id and back. The Messages array is the single
 * source. The static constructor walks it once, refuses any id that LocalMsgId defines, and copies
 * each pair into TypeById and IdByType. Their Add calls throw on a repeated id or a repeated type,
 * so either the table is one-to-one or the class fails to initialize. After that the two
 * dictionaries are only read: GetTypeById and GetIdByType answer every lookup from them and return
 * null or 0 on a miss.
 */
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
        /// <summary>
        /// Order here only decides which entry throws: the later of two repeats. Ids inside a block
        /// need not be contiguous; the Main scene block skips 3003, 3005 and others, and types such
        /// as TimeRewardNumberNtf or DailyTaskInfoAck stand without a partner. A type may appear
        /// only once, so ShopListAck can answer only as 2020 although its name does not match
        /// CardSoulShopListReq.
        /// </summary>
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
            // DaoChang: 1200
            Message(1201, typeof(DaoChangInfoReq)),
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
            // Cards: 2000
            Message(2001, typeof(CardEnhanceReq)),
            Message(2002, typeof(CardEnhanceAck)),
            Message(2003, typeof(CardEvolutionReq)),
            Message(2004, typeof(CardEvolutionAck)),
            Message(2005, typeof(CardSetLockReq)),
            Message(2006, typeof(CardSetLockAck)),
            Message(2007, typeof(CardOverFlyReq)),
            Message(2008, typeof(CardOverFlyAck)),
            Message(2009, typeof(PlayerSelectOneInThreeReq)),
            Message(2010, typeof(PlayerSelectOneInThreeAck)),
            Message(2011, typeof(CardSacrificeReq)),
            Message(2012, typeof(CardSacrificeAck)),
            Message(2013, typeof(CardRebornReq)),
            Message(2014, typeof(CardRebornAck)),
            Message(2015, typeof(CardSellReq)),
            Message(2016, typeof(CardSellAck)),
            Message(2017, typeof(CardFragmentCombineReq)),
            Message(2018, typeof(CardFragmentCombineAck)),
            Message(2019, typeof(CardSoulShopListReq)),
            Message(2020, typeof(ShopListAck)),
            Message(2021, typeof(EquipDecomposeReq)),
            Message(2022, typeof(EquipDecomposeAck)),
            Message(2023, typeof(EquipSetReq)),
            Message(2024, typeof(EquipSetAck)),
            Message(2025, typeof(EquipUnSetReq)),
            Message(2026, typeof(EquipUnSetAck)),
            Message(2027, typeof(KongfuSetReq)),
            Message(2028, typeof(KongfuSetAck)),
            Message(2029, typeof(KongfuUnSetReq)),
            Message(2030, typeof(KongfuUnSetAck)),
            Message(2031, typeof(KongfuEnhanceReq)),
            Message(2032, typeof(KongfuEnhanceAck)),
            Message(2033, typeof(KongfuReformReq)),
            Message(2034, typeof(KongfuReformAck)),
            Message(2035, typeof(KongfuDecomposeReq)),
            Message(2036, typeof(KongfuDecomposeAck)),
            Message(2037, typeof(KongfuRobAvoidingFightReq)),
            Message(2038, typeof(KongfuRobAvoidingFightAck)),
            Message(2039, typeof(AutoEquipReq)),
            Message(2040, typeof(AutoEquipAck)),
            Message(2041, typeof(AccompanyAutoEquipReq)),
            Message(2042, typeof(AccompanyAutoEquipAck)),
            Message(2043, typeof(AccompanyEquipSetReq)),
            Message(2044, typeof(AccompanyEquipSetAck)),
            Message(2045, typeof(AccompanyEquipUnSetReq)),
            Message(2046, typeof(AccompanyEquipUnSetAck)),
            Message(2047, typeof(AccompanyKongfuSetReq)),
            Message(2048, typeof(AccompanyKongfuSetAck)),
            Message(2049, typeof(AccompanyKongfuUnSetReq)),
            Message(2050, typeof(AccompanyKongfuUnSetAck)),
            Message(2051, typeof(BattleTeamChangeCardReq)),
            Message(2052, typeof(BattleTeamChangeCardAck)),
            Message(2053, typeof(BattleTeamChangeAccompanyCardReq)),
            Message(2054, typeof(BattleTeamChangeAccompanyCardAck)),
            Message(2055, typeof(BattleTeamChangeFormationReq)),
            Message(2056, typeof(BattleTeamChangeFormationAck)),
            Message(2057, typeof(PlayerCardsStateNtf)),
            // Book: 2600
            Message(2601, typeof(GalleryInfoReq)),
            Message(2602, typeof(GalleryInfoAck)),
            // Chat: 2700
            Message(2701, typeof(UserChatReq)),
            Message(2702, typeof(UserChatAck)),
            Message(2703, typeof(UserChatInfoNtf)),
            // Mall: 2800
            Message(2801, typeof(MallItemListReq)),
            Message(2802, typeof(MallItemListAck)),
            Message(2803, typeof(MallItemPurchaseReq)),
            Message(2804, typeof(MallItemPurchaseAck)),
            // Main scene: 3000
            Message(3001, typeof(TimeRewardReq)),
            Message(3002, typeof(TimeRewardAck)),
            Message(3004, typeof(TimeRewardNumberNtf)),
            Message(3006, typeof(DailyTaskInfoAck)),
            Message(3007, typeof(DailyTaskSingleRewardReq)),
            Message(3008, typeof(DailyTaskSingleRewardAck)),
            Message(3011, typeof(PlayerSignInfoReq)),
            Message(3012, typeof(PlayerSignInfoAck)),
            Message(3013, typeof(PlayerNameChangeReq)),
            Message(3014, typeof(PlayerNameChangeAck)),
            Message(3015, typeof(UserGuideReq)),
            Message(3016, typeof(UserGuideAck)),
            Message(3018, typeof(PlayerAnnouncementNtf)),
            Message(3020, typeof(LoginAnnouncementNtf)),
            Message(3022, typeof(PlayerMainSceneInfoNtf)),
            Message(3024, typeof(ServerTimeNtf)),
            Message(3031, typeof(MailBriefInfoListReq)),
            Message(3032, typeof(MailBriefInfoListAck)),
            Message(3033, typeof(GameActivityInfoReq)),
            Message(3034, typeof(GameActivityInfoAck)),
            Message(3035, typeof(MallInfoReq)),
            Message(3036, typeof(MallInfoAck)),
            Message(3037, typeof(ActiveInstanceReq)),
            Message(3038, typeof(ActiveInstanceAck)),
            Message(3039, typeof(JuxianzhuangActiveInfoReq)),
            Message(3040, typeof(JuxianzhuangActiveInfoAck)),
            Message(3041, typeof(ArenaInfoReq)),
            Message(3042, typeof(ArenaInfoAck)),
            // Settings: 3100
            Message(3101, typeof(CouponExchangeReq)),
            Message(3102, typeof(CouponExchangeAck)),
            // SF express: 3200
            Message(3201, typeof(SFExpressInfoReq)),
            Message(3202, typeof(SFExpressInfoAck)),
            Message(3203, typeof(SFExpressTaskListReq)),
            Message(3204, typeof(SFExpressTaskListAck)),
            Message(3205, typeof(SFExpressTaskSlotStartReq)),
            Message(3206, typeof(SFExpressTaskSlotStartAck)),
            Message(3207, typeof(SFExpressTaskSlotEndReq)),
            Message(3208, typeof(SFExpressTaskSlotEndAck)),
            Message(3209, typeof(SFExpressRefreshReq)),
            Message(3210, typeof(SFExpressRefreshAck)),
        };

        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// Messages is already built and both dictionaries are empty when the loop starts.
        /// </summary>
        private static readonly Dictionary<int, Type> TypeById = new Dictionary<int, Type>();
        /// <summary>
        /// Keyed on Type, which is what makes a second id for the same class fail.
        /// </summary>
        private static readonly Dictionary<Type, int> IdByType = new Dictionary<Type, int>();

        /// <summary>
        /// Throws at first use when an id or a type stands twice, or an id is a LocalMsgId.
        /// </summary>
        static ProtoProvider()
        {
            // An exception here leaves the dictionaries partly filled. The runtime then raises
            // TypeInitializationException on every later use of ProtoProvider, so no lookup ever
            // sees the partial table.
            foreach (KeyValuePair<int, Type> message in Messages)
            {
                // Enum.IsDefined is true when some LocalMsgId member has this numeric value. The
                // check comes before both Adds, so a reserved id never reaches either dictionary.
                if (Enum.IsDefined(typeof(LocalMsgId), message.Key))
                {
                    // The text names the offending id so the entry can be found in Messages.
                    throw new ArgumentException("Message id reserved by LocalMsgId: " + message.Key);
                }
                // Add, unlike the indexer, throws ArgumentException on an existing key. Listing
                // 3201 for two types fails here instead of silently keeping only the second type.
                TypeById.Add(message.Key, message.Value);
                // Reached only when the id was new. A type listed under two ids, say ShopListAck
                // at 2020 and again at 2820, passes the line above and throws here.
                IdByType.Add(message.Value, message.Key);
            }
        }

        /// <summary>
        /// Checks nothing; all validation happens in the static constructor.
        /// </summary>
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
            // Example: 3209 gives typeof(SFExpressRefreshReq), while 3003 (a gap in the Main scene
            // block) gives null. Callers must test for null before building a message from the
            // result.
            return TypeById.TryGetValue(vId, out type) ? type : null;
        }

        /// <summary>
        /// 0 for a type not in the table; no message has id 0.
        /// </summary>
        public int GetIdByType(Type vType)
        {
            int id;
            // Example: typeof(CouponExchangeAck) gives 3102. A miss is reported as 0 rather than
            // thrown, so callers must treat 0 as unregistered. Dictionary itself throws
            // ArgumentNullException for a null vType.
            return IdByType.TryGetValue(vType, out id) ? id : 0;
        }
    }
}

/*
 * Reads every client game table from JSON files in one directory into typed dictionaries when the
 * object is built, then answers lookups against those in-memory maps. The constructor stores the
 * directory and calls Initialize. Initialize fetches each file's text through ResourceManager and
 * turns it into a keyed dictionary with LoadJson. It also re-keys two tables by a text id, fills
 * the random-name pools and the name character mask, and finally runs DoCheck, which throws if
 * certain rows break fixed rules. Every getter reads the shared maps that Initialize filled, so
 * none may be used before it has run. Besides plain id lookups, some getters scan a whole table,
 * hand out a whole map, or build a fallback value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.IO;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Core.Log;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Battle;
using Quaterex.ProjectM.Net.Data;

namespace Quaterex.ProjectM.ConfigDataLoader
{
    [Serializable]
    public class ClientConfigDataLoader : IConfigDataLoader
    {
        #region 客户端全局配置数据

		// 客户端配置最大的VIP
		public int MaxVIPLevel { get; private set; }

        /// <summary>
        /// Directory that every table file name in Initialize is joined to with Path.Combine; it is
        /// set once by the constructor and read only during loading.
        /// </summary>
        private string LoadPath { get; set; }

        // 主动技能Map
        private Dictionary<int, ConfActiveSkillInfo> m_ActiveSkillInfoMap;

        // AIMap
        private Dictionary<int, ConfAIInfo> m_AIInfoMap;

        // AvatarInfoMap
        private Dictionary<int, ConfAvatarInfo> m_AvatarInfoMap;

        // 战斗信息表
        private Dictionary<int, ConfBattleInfo> m_BattleInfoMap;

        // 波次信息表
        private Dictionary<int, ConfBattleWaveInfo> m_BattleWaveInfoMap;

        // 波次怪物信息表
        private Dictionary<int, ConfBattleWaveMonsterInfo> m_BattleWaveMonsterInfoMap;

        // Buff信息表
        private Dictionary<int, ConfBufInfo> m_BufInfoMap;

        // 卡牌信息表
        private Dictionary<int, ConfCardInfo> m_CardInfoMap;

        // 卡牌立绘表
        private Dictionary<int, ConfCardPictureInfo> m_CardPictureInfoMap;

        // Profession
        private Dictionary<ProfessionType, ConfCardProfessionInfo> m_CardProfessionInfoMap;
        
        // 通用效果信息表
        private Dictionary<int, ConfCommonAnimationInfo> m_CommonAnimationInfoMap;

        // 可配参数的常量表
        private Dictionary<ConfigableConstId, ConfConfigableConst> m_ConfigableConstMap;

        // 飞行物表
        private Dictionary<int, ConfFlyObjectInfo> m_FlyObjectInfo;

        // MainUIDialog信息表
        private Dictionary<int, ConfMainUIDialogInfo> m_MainUIDialogInfoMap;

        // 怪物信息表
        private Dictionary<int, ConfMonsterInfo> m_MonsterInfoMap;

        // PassiveSkillMap
        private Dictionary<int, ConfPassiveSkillInfo> m_PassiveSkillInfoMap;

        // 属性表
        private Dictionary<int, ConfPropertiesGrowsTemplate> m_PropertiesGrowsTemplateMap;

        // 副本Map
        private Dictionary<int, ConfPveInstanceInfo> m_PveInstanceInfoMap;

        // 关卡Map
        private Dictionary<int, ConfPveLevelInfo> m_PveLevelMap;

        // 关卡列表Map
        private Dictionary<int, ConfPveLevelListInfo> m_PveLevelListMap;

        // 人物升级表
        private Dictionary<int, ConfPlayerLevelInfo> m_PlayerLevelInfoMap;

        // 卡牌升级表
        private Dictionary<int, ConfCardLevelInfo> m_CardLevelInfoMap;

        // 卡牌进化表
        private Dictionary<int, ConfCardEvolutionLevelInfo> m_CardEvolutionLevelInfoMap;

        // 超飞卡牌升级退还表
        private Dictionary<int, ConfCardOverFlyLevelInfo> m_CardOverFlyLevelInfo;

        // 卡牌售出表
        private Dictionary<int, ConfCardSellBasicInfo> m_CardSellBasicInfoMap;

        // 卡牌进化花费表
        private Dictionary<int, ConfCardEvolutionCost> m_CardEvolutionCostMap;

        // 卡牌进化模板表
        private Dictionary<int, ConfCardEvolutionTemplate> m_CardEvolutionTemplateMap;

        //Item信息表
        private Dictionary<int, ConfItem> m_ItemMap;

        //StaticBox信息表
        private Dictionary<int, ConfStaticBox> m_StaticBoxMap;

        //VIPRandomBox信息表
        private Dictionary<int, ConfVIPRandomBoxInfo> m_VIPRandomBoxInfoMap;

        //RandomBox信息表
        private Dictionary<int, ConfRandomBox> m_RandomBoxMap;

        //MultiSelectBox信息表
        private Dictionary<int, ConfMultiSelectBox> m_MultiSelectBoxMap;

        //ArenanNpc信息表
        private Dictionary<int, ConfArenaNPCInfo> m_ArenaNPCInfoMap;

        //NpcTemplate信息表
        private Dictionary<int, ConfNPCTemplate> m_NPCTemplateMap;

        //NpcEquipTemplate信息表
        private Dictionary<int, ConfNPCEquipTemplate> m_NPCEquipTemplateMap;

        //NpcKongfuTemplate信息表
        private Dictionary<int, ConfNPCKongfuTemplate> m_NPCKongfuTemplateMap;

        //ArenaReward信息
        private Dictionary<int, ConfArenaReward> m_ArenaRewardMap;

        //统一商店表（只是竞技场的，市集还没出）
        private Dictionary<int, ConfArenaShop> m_ArenaShopMap;

        //竞技场巅峰排名表
        private Dictionary<int, ConfArenaHighestRankReward> m_ArenaHighestRankRewardMap;

        //VIPPrivilege信息表
        private Dictionary<int, ConfVIPPrivilege> m_VIPPrivilegeMap;

        // 道场活动信息表
        private Dictionary<int, ConfDaoChangActivityInfo> m_DaoChangActivityInfoMap;

        // 道场具体玩法信息表
        private Dictionary<int, ConfDaoChangRewardDetailData> m_DaoChangRewardDetailDataMap;

        // 道场超级Buff数据表
        private Dictionary<int, ConfDaoChangSuperBuffInfo> m_DaoChangSuperBuffInfoMap;

        // 道场组活动信息表
        private Dictionary<int, ConfDaoChangActivityGroupInfo> m_DaoChangActivityGroupInfoMap;

        // 道场活动时间表
        private Dictionary<int, ConfDaoChangActivityTimeInfo> m_DaoChangActivityTimeInfoMap;

        //Equip信息表
        private Dictionary<int, ConfEquip> m_EquipMap;

        //EquipEnhanceCost信息表
        private Dictionary<int, ConfEquipEnhanceCost> m_EquipEnhanceCostMap;

        //EquipReformTemplate信息表
        private Dictionary<int, ConfEquipReformTemplate> m_EquipReformTemplateMap;

        //AdvancedEquipReformPropertyInfo信息表
        private Dictionary<EquipReformPropertyId, ConfAdvancedEquipReformPropertyInfo> m_AdvancedEquipReformPropertyInfoMap;

        //NormalEquipReformPropertyInfo信息表
        private Dictionary<EquipReformPropertyId, ConfNormalEquipReformPropertyInfo> m_NormalEquipReformPropertyInfoMap;

        //BattleTeamSlotUnlocks信息表
        private Dictionary<int, ConfBattleTeamSlotUnlock> m_BattleTeamSlotUnlockMap;

        //AccompanyEquipKongfuUnlock信息表
        private Dictionary<int, ConfAccompanyEquipKongfuUnlock> m_AccompanyEquipKongfuUnlockMap;

        // 字符串表
        private Dictionary<string, ConfStringTable> m_StringTablesMap;

        //Kongfu信息表
        private Dictionary<int, ConfKongfu> m_KongfuMap;

        //KongfuEnhanceTemplate信息表
        private Dictionary<int, ConfKongfuEnhanceTemplate> m_KongfuEnhanceTemplateMap;

        //KongfuLevelInfo信息表
        private Dictionary<int, ConfKongfuLevelInfo> m_KongfuLevelInfoMap;

        //KongfuReformCost信息表
        private Dictionary<int, ConfKongfuReformCost> m_KongfuReformCostMap;

        //KongfuReformTemplate信息表
        private Dictionary<int, ConfKongfuReformTemplate> m_KongfuReformTemplateMap;

        //ArenaFightStaticReward信息表
        private Dictionary<int, ConfArenaFightStaticReward> m_ArenaFightStaticRewardMap = new Dictionary<int, ConfArenaFightStaticReward>();

        //KongfuFightStaticReward信息表
        private Dictionary<int, ConfKongfuFightStaticReward> m_KongfuFightStaticRewardMap = new Dictionary<int, ConfKongfuFightStaticReward>();

        //ConfProfessionSkillBall信息表
        private Dictionary<ProfessionType, ConfProfessionSkillBall> m_ProfessionSkillBallMap;

        //MysteryShop信息表
        private Dictionary<int, ConfMysteryShop> m_MysteryShopMap;

        //ActiveInstanceInfo信息表
        private Dictionary<int, ConfActiveInstanceInfo> m_ActiveInstanceInfoMap;

        //ActiveInstanceBonus信息表
        private Dictionary<int, ConfActiveInstanceBonus> m_ActiveInstanceBonusMap;

        //GachaInfo信息表
        private Dictionary<int, ConfGachaInfo> m_GachaInfoMap;

        //MallRechargeInfo信息表
        private Dictionary<int, ConfMallRecharge> m_MallRechargeMap;

        //FirstRechargeGiftBoxInfo信息表
        private Dictionary<int, ConfFirstRechargeGiftBox> m_FirstRechargeGiftBoxMap;

        //SignInInfo信息表
        private Dictionary<int, ConfSignInInfo> m_SignInInfoMap;

        //PropertiesName信息表
        private Dictionary<PropertiesId, ConfPropertiesNameInfo> m_PropertiesNameMap;

        // 每日任务信息表
        private Dictionary<int, ConfDailyTaskInfo> m_DailyTaskInfoMap;

        // 每日任务宝箱表
        private Dictionary<int, ConfDailyTaskBonusBox> m_DailyTaskBonusBoxMap;

        // 道场修炼副本信息表
        private Dictionary<int, ConfJuxianzhuangInstanceInfo> m_JuxianzhuangInstanceInfoMap;

        // 邮件信息表
        private Dictionary<int, ConfMailInfo> m_MailInfoMap;

        // 体力补充信息表
        private Dictionary<int, ConfStrengthEnergySupplement> m_StrengthEnergySupplement;

        //MainSceneUIFunctionLevelRequirement信息表
        private Dictionary<UIFunctionType, ConfMainSceneUIFunctionLevelRequirement> m_MainSceneUIFunctionLevelRequirementMap;

        // 系统通告信息表
        private Dictionary<int, ConfSystemAnnouncement> m_SystemAnnouncementMap;

        // 故事信息表
        private Dictionary<int, ConfBattleStory> m_BattleStoryMap;

        // 故事板信息表
        private Dictionary<int, ConfStoryBoard> m_StoryBoardMap;

        // 音效表
        private Dictionary<string, ConfSoundPathTable> m_SoundPathMap;

        // 新手引导按钮表
        private Dictionary<int, ConfUserGuideData> m_userGuideDataMap;

        // 升级奖励表
        private Dictionary<int, ConfPlayerLevelProfit> m_PlayerLevelProfitMap;

        // 道标寻宝棋盘表
        private Dictionary<int, ConfTreasureHuntCheckerboardInfo> m_TreasureHuntCheckerboardInfoMap;

        // 道标寻宝地图圈表
        private Dictionary<int, ConfTreasureHuntMapCircleInfo> m_TreasureHuntMapCircleInfoMap;

        // 道标寻宝地图圈组表
        private Dictionary<int, ConfTreasureHuntMapCircleGroupInfo> m_TreasureHuntMapCircleGroupInfoMap;

        // 道标寻宝概率表
        private Dictionary<int, ConfTreasureHuntInfo> m_TreasureHuntInfoMap;

        // 缘分库表
        private Dictionary<int, ConfCardLinkInfo> m_CardLinkInfoMap;

        // 浪人历练事件表
        private Dictionary<int, ConfAdventrueEventInfo> m_AdventrueEventInfoMap;

        // 历练事件声望加成Buf表
        private Dictionary<int, ConfAdventrueHonourBufInfo> m_AdventrueHonourBufInfoMap;

        // 历练事件等级表
        private Dictionary<int, ConfAdventrueLevelInfo> m_AdventrueLevelInfoMap;

        // 武力奖励表
        private Dictionary<int, ConfPlayerFightPowerGift> m_PlayerFightPowerGiftMap;

        // 顺丰快递任务表
        private Dictionary<int, ConfSFExpressTaskInfo> m_SFExpressTaskInfoMap;

        //超飞星级表
        private Dictionary<int, ConfCardSubStartInfo> m_CardSubStartInfoMap;

        // 屏蔽字表
        private Dictionary<int, ConfMaskWordInfo> m_MaskWordInfoMap;

        // 帮派商店表
        private Dictionary<int, ConfGuildShop> m_GuildShopMap;

        // 帮派等级表
        private Dictionary<int, ConfGuildLevelInfo> m_GuildLevelInfoMap;

        // 帮派祈福点数倍率表
        private Dictionary<int, ConfGuildPrayPointMultiInfo> m_GuildPrayPointMultiInfoMap;

        // 随机名表
        private Dictionary<int, ConfPlayerRandomNameInfo> m_playerRandomNameInfoMap;
        /// <summary>
        /// Pools of name fragments copied out of the random-name table in Initialize. A table row
        /// can add to any subset of the three pools, because only its non-empty parts are added.
        /// </summary>
        private List<string> m_playerRandomNameInfoMap_FirstName = new List<string>();
        /// <summary>
        /// GetRandomName takes one random entry from each pool and joins them in first, middle,
        /// last order, so the pools need not be the same length.
        /// </summary>
        private List<string> m_playerRandomNameInfoMap_MiddleName = new List<string>();
        /// <summary>
        /// These lists are created once with the object and are never cleared, so every run of the
        /// copy loop in Initialize appends to them.
        /// </summary>
        private List<string> m_playerRandomNameInfoMap_LastName = new List<string>();

        // 名字字符过滤表
        private byte[] m_arNameFilterBuf = new byte[8192];

        # endregion
    #region 客户端加载逻辑
        /// <summary>
        /// All tables load synchronously during construction. Any exception from reading a file,
        /// parsing JSON, converting a key or a failed DoCheck rule propagates out of this
        /// constructor, so no partly loaded instance is returned.
        /// </summary>
        public ClientConfigDataLoader(string path)
        {
            // LoadPath must be assigned before Initialize runs, because every file path built
            // there is combined with it.
            LoadPath = path;
            Initialize();
        }

        /// <summary>
        /// Loads each table in the same pattern: read the file text, convert it with LoadJson into
        /// a dictionary keyed by the table's id type, and assign the field. Tables keyed by an enum
        /// pass that enum as KeyType, so their JSON property names are parsed as enum names or
        /// numbers. Calling this again replaces each map with a fresh one but appends to the three
        /// random-name pools, which are only created at field initialization.
        /// </summary>
        public void Initialize()
        {
            // Fetched once and reused for every file read below, so all tables come through the
            // same resource manager instance.
            ResourceManager resMgr = ResourceManager.instance;

            // Each table file is a JSON object whose property names are row ids and whose values
            // are rows. LoadJson turns the property names into the key type named in the call.
            string jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "ActiveSkillInfo.json"));
            m_ActiveSkillInfoMap = LoadJson<int, ConfActiveSkillInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "AIInfo.json"));
            m_AIInfoMap = LoadJson<int, ConfAIInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "AvatarInfo.json"));
            m_AvatarInfoMap = LoadJson<int, ConfAvatarInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "BattleInfo.json"));
            m_BattleInfoMap = LoadJson<int, ConfBattleInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "BattleWaveInfo.json"));
            m_BattleWaveInfoMap = LoadJson<int, ConfBattleWaveInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "BattleWaveMonsterInfo.json"));
            m_BattleWaveMonsterInfoMap = LoadJson<int, ConfBattleWaveMonsterInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "BufInfo.json"));
            m_BufInfoMap = LoadJson<int, ConfBufInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardInfo.json"));
            m_CardInfoMap = LoadJson<int, ConfCardInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardPictureInfo.json"));
            m_CardPictureInfoMap = LoadJson<int, ConfCardPictureInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardProfessionInfo.json"));
            // ProfessionType keys: each property name must match an enum member name, ignoring
            // case, or be a numeric string, or LoadJson throws while parsing.
            m_CardProfessionInfoMap = LoadJson<ProfessionType, ConfCardProfessionInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CommonAnimationInfo.json"));
            m_CommonAnimationInfoMap = LoadJson<int, ConfCommonAnimationInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "ConfigableConst.json"));
            // Keyed by ConfigableConstId, parsed the same way as the other enum-keyed tables, so a
            // constant missing from the file simply yields null from GetConfigableConst.
            m_ConfigableConstMap = LoadJson<ConfigableConstId, ConfConfigableConst>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "FlyObjectInfo.json"));
            m_FlyObjectInfo = LoadJson<int, ConfFlyObjectInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MainUIDialogInfo.json"));
            m_MainUIDialogInfoMap = LoadJson<int, ConfMainUIDialogInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MonsterInfo.json"));
            m_MonsterInfoMap = LoadJson<int, ConfMonsterInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PassiveSkillInfo.json"));
            m_PassiveSkillInfoMap = LoadJson<int, ConfPassiveSkillInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PropertiesGrowsTemplate.json"));
            m_PropertiesGrowsTemplateMap = LoadJson<int, ConfPropertiesGrowsTemplate>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PveInstanceInfo.json"));
            m_PveInstanceInfoMap = LoadJson<int, ConfPveInstanceInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PveLevelInfo.json"));
            m_PveLevelMap = LoadJson<int, ConfPveLevelInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PveLevelListInfo.json"));
            m_PveLevelListMap = LoadJson<int, ConfPveLevelListInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PlayerLevelInfo.json"));
            m_PlayerLevelInfoMap = LoadJson<int, ConfPlayerLevelInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardLevelInfo.json"));
            m_CardLevelInfoMap = LoadJson<int, ConfCardLevelInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardEvolutionLevelInfo.json"));
            m_CardEvolutionLevelInfoMap = LoadJson<int, ConfCardEvolutionLevelInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardOverFlyLevelInfo.json"));
            m_CardOverFlyLevelInfo = LoadJson<int, ConfCardOverFlyLevelInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardSellBasicInfo.json"));
            m_CardSellBasicInfoMap = LoadJson<int, ConfCardSellBasicInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardEvolutionCost.json"));
            m_CardEvolutionCostMap = LoadJson<int, ConfCardEvolutionCost>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardEvolutionTemplate.json"));
            m_CardEvolutionTemplateMap = LoadJson<int, ConfCardEvolutionTemplate>(jsonStr);

            // Item rows are keyed by item id; GetItemInfo reads this map directly.
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "Item.json"));
            m_ItemMap = LoadJson<int, ConfItem>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "StaticBox.json"));
            m_StaticBoxMap = LoadJson<int, ConfStaticBox>(jsonStr);

			jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MultiSelectBox.json"));
			m_MultiSelectBoxMap = LoadJson<int, ConfMultiSelectBox>(jsonStr);

			jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "VIPRandomBoxInfo.json"));
            m_VIPRandomBoxInfoMap = LoadJson<int, ConfVIPRandomBoxInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "RandomBox.json"));
            m_RandomBoxMap = LoadJson<int, ConfRandomBox>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "ArenaNPCInfo.json"));
            m_ArenaNPCInfoMap = LoadJson<int, ConfArenaNPCInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "NPCTemplate.json"));
            m_NPCTemplateMap = LoadJson<int, ConfNPCTemplate>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "NPCEquipTemplate.json"));
            m_NPCEquipTemplateMap = LoadJson<int, ConfNPCEquipTemplate>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "NPCKongfuTemplate.json"));
            m_NPCKongfuTemplateMap = LoadJson<int, ConfNPCKongfuTemplate>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "ArenaReward.json"));
            m_ArenaRewardMap = LoadJson<int, ConfArenaReward>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "ArenaShop.json"));
            m_ArenaShopMap = LoadJson<int, ConfArenaShop>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "VIPPrivilege.json"));
            m_VIPPrivilegeMap = LoadJson<int, ConfVIPPrivilege>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "Equip.json"));
            m_EquipMap = LoadJson<int, ConfEquip>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "EquipEnhanceCost.json"));
            m_EquipEnhanceCostMap = LoadJson<int, ConfEquipEnhanceCost>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "EquipReformTemplate.json"));
            m_EquipReformTemplateMap = LoadJson<int, ConfEquipReformTemplate>(jsonStr);

            // The advanced and normal reform property tables share the EquipReformPropertyId key
            // type but are stored and looked up separately, so one id can have a row in each.
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "AdvancedEquipReformPropertyInfo.json"));
            m_AdvancedEquipReformPropertyInfoMap = LoadJson<EquipReformPropertyId, ConfAdvancedEquipReformPropertyInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "NormalEquipReformPropertyInfo.json"));
            m_NormalEquipReformPropertyInfoMap = LoadJson<EquipReformPropertyId, ConfNormalEquipReformPropertyInfo>(jsonStr);

            // The string table file uses numeric row ids, but lookups go by each row's StringId
            // text. It is first read into a temporary int-keyed dictionary and then rebuilt into
            // m_StringTablesMap.
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "StringTable.json"));
            m_StringTablesMap = new Dictionary<string, ConfStringTable>();
            var dict = LoadJson<int, ConfStringTable>(jsonStr);
            foreach(var pair in dict){
                // Indexer assignment rather than Add: if two rows share a StringId, the one
                // enumerated later silently replaces the earlier one instead of throwing. For
                // example, rows 5 and 9 both carrying the same StringId leave only one of them
                // reachable.
                m_StringTablesMap[pair.Value.StringId] = pair.Value;
            }

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "BattleTeamSlotUnlock.json"));
            m_BattleTeamSlotUnlockMap = LoadJson<int, ConfBattleTeamSlotUnlock>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "AccompanyEquipKongfuUnlock.json"));
            m_AccompanyEquipKongfuUnlockMap = LoadJson<int, ConfAccompanyEquipKongfuUnlock>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "Kongfu.json"));
            m_KongfuMap = LoadJson<int, ConfKongfu>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "KongfuEnhanceTemplate.json"));
            m_KongfuEnhanceTemplateMap = LoadJson<int, ConfKongfuEnhanceTemplate>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "KongfuLevelInfo.json"));
            m_KongfuLevelInfoMap = LoadJson<int, ConfKongfuLevelInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "KongfuReformCost.json"));
            m_KongfuReformCostMap = LoadJson<int, ConfKongfuReformCost>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "KongfuReformTemplate.json"));
            m_KongfuReformTemplateMap = LoadJson<int, ConfKongfuReformTemplate>(jsonStr);

            // 没有读取过ArenaFightStaticReward.json

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "ProfessionSkillBall.json"));
            // Keyed by ProfessionType, so each profession can have at most one skill-ball row
            // after loading.
            m_ProfessionSkillBallMap = LoadJson<ProfessionType, ConfProfessionSkillBall>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MysteryShop.json"));
            m_MysteryShopMap = LoadJson<int, ConfMysteryShop>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "GuildShop.json"));
            m_GuildShopMap = LoadJson<int, ConfGuildShop>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "GuildLevelInfo.json"));
            m_GuildLevelInfoMap = LoadJson<int, ConfGuildLevelInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "GuildPrayPointMultiInfo.json"));
            m_GuildPrayPointMultiInfoMap = LoadJson<int, ConfGuildPrayPointMultiInfo>(jsonStr);

            // 活动副本
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "ActiveInstanceInfo.json"));
            m_ActiveInstanceInfoMap = LoadJson<int, ConfActiveInstanceInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "GachaInfo.json"));
            m_GachaInfoMap = LoadJson<int, ConfGachaInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PropertiesNameInfo.json"));
            // Keyed by PropertiesId; GetPropertiesNameInfo passes the enum straight through as the
            // key.
            m_PropertiesNameMap = LoadJson<PropertiesId, ConfPropertiesNameInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MallRecharge.json"));
            m_MallRechargeMap = LoadJson<int, ConfMallRecharge>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "FirstRechargeGiftBox.json"));
            m_FirstRechargeGiftBoxMap = LoadJson<int, ConfFirstRechargeGiftBox>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "SignInInfo.json"));
            m_SignInInfoMap = LoadJson<int, ConfSignInInfo>(jsonStr);

            // 每日任务
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "DailyTaskInfo.json"));
            m_DailyTaskInfoMap = LoadJson<int, ConfDailyTaskInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "DailyTaskBonusBox.json"));
            m_DailyTaskBonusBoxMap = LoadJson<int, ConfDailyTaskBonusBox>(jsonStr);

            // 邮件
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MailInfo.json"));
            m_MailInfoMap = LoadJson<int, ConfMailInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "StrengthEnergySupplement.json"));
            m_StrengthEnergySupplement = LoadJson<int, ConfStrengthEnergySupplement>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MainSceneUIFunctionLevelRequirement.json"));
            // Keyed by UIFunctionType, so each UI function has at most one level requirement row.
            m_MainSceneUIFunctionLevelRequirementMap = LoadJson<UIFunctionType, ConfMainSceneUIFunctionLevelRequirement>(jsonStr);

            // 系统通告
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "SystemAnnouncement.json"));
            m_SystemAnnouncementMap = LoadJson<int, ConfSystemAnnouncement>(jsonStr);

            // 道场活动信息表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "DaoChangActivityInfo.json"));
            m_DaoChangActivityInfoMap = LoadJson<int, ConfDaoChangActivityInfo>(jsonStr);

            // 道场玩法具体数据
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "DaoChangRewardDetailData.json"));
            m_DaoChangRewardDetailDataMap = LoadJson<int, ConfDaoChangRewardDetailData>(jsonStr);

            // 道场超级Buff数据表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "DaoChangSuperBuffInfo.json"));
            m_DaoChangSuperBuffInfoMap = LoadJson<int, ConfDaoChangSuperBuffInfo>(jsonStr);

            // 道场组活动信息表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "DaoChangActivityGroupInfo.json"));
            m_DaoChangActivityGroupInfoMap = LoadJson<int, ConfDaoChangActivityGroupInfo>(jsonStr);

            // 道场活动时间表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "DaoChangActivityTimeInfo.json"));
            m_DaoChangActivityTimeInfoMap = LoadJson<int, ConfDaoChangActivityTimeInfo>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "BattleStory.json"));
            m_BattleStoryMap = LoadJson<int, ConfBattleStory>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "StoryBoard.json"));
            m_StoryBoardMap = LoadJson<int, ConfStoryBoard>(jsonStr);

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "SoundPathTable.json"));
            // Rebuilt by SoundId in the same way as the string table. The temporary int-keyed
            // dictionary is discarded after the loop.
            m_SoundPathMap = new Dictionary<string, ConfSoundPathTable>();
            var soundTableDict = LoadJson<int, ConfSoundPathTable>(jsonStr);
            foreach (var pair in soundTableDict)
            {
                // Duplicate SoundId values overwrite earlier rows instead of throwing, so only one
                // path survives per sound id.
                m_SoundPathMap[pair.Value.SoundId] = pair.Value;
            }

            // 道场修炼副本信息表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "JuxianzhuangInstanceInfo.json"));
            m_JuxianzhuangInstanceInfoMap = LoadJson<int, ConfJuxianzhuangInstanceInfo>(jsonStr);


            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "UserGuideData.json"));
            m_userGuideDataMap = LoadJson<int, ConfUserGuideData>(jsonStr);


            // 升级奖励表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PlayerLevelProfit.json"));
            m_PlayerLevelProfitMap = LoadJson<int, ConfPlayerLevelProfit>(jsonStr);

            // 寻宝棋盘表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "TreasureHuntCheckerboardInfo.json"));
            m_TreasureHuntCheckerboardInfoMap = LoadJson<int, ConfTreasureHuntCheckerboardInfo>(jsonStr);

            // 寻宝地图圈表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "TreasureHuntMapCircleInfo.json"));
            m_TreasureHuntMapCircleInfoMap = LoadJson<int, ConfTreasureHuntMapCircleInfo>(jsonStr);

            // 寻宝地图圈组表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "TreasureHuntMapCircleGroupInfo.json"));
            m_TreasureHuntMapCircleGroupInfoMap = LoadJson<int, ConfTreasureHuntMapCircleGroupInfo>(jsonStr);

            // 寻宝概率表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "TreasureHuntInfo.json"));
            m_TreasureHuntInfoMap = LoadJson<int, ConfTreasureHuntInfo>(jsonStr);

            // 缘分库表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardLinkInfo.json"));
            m_CardLinkInfoMap = LoadJson<int, ConfCardLinkInfo>(jsonStr);

            // 浪人历练事件表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "AdventrueEventInfo.json"));
            m_AdventrueEventInfoMap = LoadJson<int, ConfAdventrueEventInfo>(jsonStr);

            // 浪人历练事件声望加成Buf表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "AdventrueHonourBufInfo.json"));
            m_AdventrueHonourBufInfoMap = LoadJson<int, ConfAdventrueHonourBufInfo>(jsonStr);

            // 浪人历练事件等级表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "AdventrueLevelInfo.json"));
            m_AdventrueLevelInfoMap = LoadJson<int, ConfAdventrueLevelInfo>(jsonStr);

            // 武力奖励表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PlayerFightPowerGift.json"));
            m_PlayerFightPowerGiftMap = LoadJson<int, ConfPlayerFightPowerGift>(jsonStr);

            // 顺丰快递任务表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "SFExpressTaskInfo.json"));
            m_SFExpressTaskInfoMap = LoadJson<int, ConfSFExpressTaskInfo>(jsonStr);

            // 超飞星级表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "CardSubStartInfo.json"));
            m_CardSubStartInfoMap = LoadJson<int, ConfCardSubStartInfo>(jsonStr);

            // 随机名表
            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "PlayerRandomNameInfo.json"));
            // Must be loaded before the loop below, which copies its name parts into the three
            // pools used by GetRandomName.
            m_playerRandomNameInfoMap = LoadJson<int, ConfPlayerRandomNameInfo>(jsonStr);
#region 随机名
            foreach (KeyValuePair<int, ConfPlayerRandomNameInfo> Item in m_playerRandomNameInfoMap)
            {
                // Null or empty parts are skipped so the pools hold only usable fragments. For
                // example, a row with only a FirstName adds to the first pool alone.
                if (!string.IsNullOrEmpty( Item.Value.FirstName))
                {
                    m_playerRandomNameInfoMap_FirstName.Add(Item.Value.FirstName);
                }
                if (!string.IsNullOrEmpty(Item.Value.MiddleName))
                {
                    m_playerRandomNameInfoMap_MiddleName.Add(Item.Value.MiddleName);
                }
                if (!string.IsNullOrEmpty(Item.Value.LastName))
                {
                    m_playerRandomNameInfoMap_LastName.Add(Item.Value.LastName);
                }
            }
#endregion

            jsonStr = resMgr.LoadTextFile(Path.Combine(LoadPath, "MaskWordInfo.json"));
            m_MaskWordInfoMap = LoadJson<int, ConfMaskWordInfo>(jsonStr);

            // Replaces the default 8192-byte buffer with the file's bytes. NameCharacterValidCheck
            // reads one bit per UTF-16 code unit from whatever array is stored here, so the file's
            // length decides which code units can be tested.
            m_arNameFilterBuf = resMgr.LoadBytesFile(Path.Combine(LoadPath, "CharacterFilter.mask"));

            // 执行错误检查
            DoCheck();
        }

        /// <summary>
        /// Deserializes a JSON object into string-keyed rows with Newtonsoft.Json, then converts
        /// each property name to KeyType and adds it to a new dictionary built with
        /// ValueEqualityComparer. For example, a property named "3" with KeyType int becomes key 3.
        /// Because Add is used, two names that convert to the same key, such as "1" and "01" for
        /// int, throw ArgumentException. A name that cannot be converted throws from Enum.Parse or
        /// the type converter. An empty JSON object gives an empty dictionary.
        /// </summary>
        public static Dictionary<KeyType, ValueType> LoadJson<KeyType, ValueType>(string json)
        {
            Dictionary<KeyType, ValueType> result = new Dictionary<KeyType, ValueType>(new ValueEqualityComparer<KeyType>());
            // Computed once outside the loop so each property name only needs a branch to choose
            // its conversion path.
            bool isKeyTypeEnum = typeof(KeyType).IsEnum;

            // Rows are deserialized straight into ValueType. Only the keys arrive as strings and
            // need conversion afterwards.
            foreach (KeyValuePair<string, ValueType> KVPair in Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, ValueType>>(json))
            {
                KeyType key;
                // Enum keys are parsed with ignoreCase true. Enum.Parse also accepts numeric
                // strings, so "2" becomes the enum value 2 even when no member is defined with
                // that value.
                if (isKeyTypeEnum)
                    key = (KeyType)Enum.Parse(typeof(KeyType), KVPair.Key, true);
                else
                    key = (KeyType)TypeDescriptor.GetConverter(typeof(KeyType)).ConvertFromInvariantString(KVPair.Key);
                // Add rather than the indexer, so a duplicate converted key stops loading with an
                // exception instead of dropping a row.
                result.Add(key, KVPair.Value);
            }

            return result;
        }

        /// <summary>
        /// Validates three tables and throws ApplicationException at the first row that breaks a
        /// rule, which aborts Initialize and therefore the constructor. It only reads the
        /// BattleWaveMonsterInfo, CommonAnimationInfo and BattleWaveInfo maps, so it must run after
        /// those are loaded.
        /// </summary>
        public void DoCheck()
        {
            // 考虑到代码兼容性，这里暂时还用1/2/3（0/1/2）来检查表格合法性
            foreach (KeyValuePair<int, ConfBattleWaveMonsterInfo> KVPair in m_BattleWaveMonsterInfoMap)
            {
                // Accepted StartLine values are 0, 1 and 2. For example, 3 or -1 throws, and the
                // message carries the row id and the bad value.
                if (!(KVPair.Value.StartLine >= 0 && KVPair.Value.StartLine <= 2))
                {
                    throw new ApplicationException(string.Format("波次怪物数据表(BattleWaveMonsterInfo)检查失败：WaveMonsterInfoId={0}时的StartLine值={1}不合法，该值只能为0/1/2",
                                                                                    KVPair.Key.ToString(), KVPair.Value.StartLine));
                }
            }

            foreach (KeyValuePair<int, ConfCommonAnimationInfo> KVPair in m_CommonAnimationInfoMap)
            {
                // Only a row that sets AnimationRes must also name CommonAnimationName. A row with
                // neither, or with only the name, passes.
                if (!string.IsNullOrEmpty(KVPair.Value.AnimationRes) && string.IsNullOrEmpty(KVPair.Value.CommonAnimationName))
                {
                    throw new ApplicationException(string.Format("通用动画信息表(CommonAnimationInfo)检查失败：CommonAnimationId={0}时，已经配置了AnimationRes，但没有配置CommonAnimationName", KVPair.Key.ToString()));
                }
            }

            foreach (KeyValuePair<int, ConfBattleWaveInfo> KVPair in m_BattleWaveInfoMap)
            {
                // Every wave must list exactly three skill-ball chances. For example, a row with 2
                // or 4 entries throws, and the message reports the count found.
                if (KVPair.Value.SkillBallChanceList.Count != 3)
                {
                    throw new ApplicationException(string.Format("波次信息表(ConfBattleWaveInfo)检查失败: BattleWaveId={0}时, " +
                                                                                            "SkillBallChanceList中有{1}个数据, 只能有3个数据", KVPair.Key.ToString(), KVPair.Value.SkillBallChanceList.Count.ToString()));
                }
            }
        }

        /// <summary>
        /// Like the other single-key getters below, this returns the row for the id or null when
        /// the id is absent, so callers must check for null. The returned row is the instance held
        /// in the map, not a copy.
        /// </summary>
        public ConfActiveSkillInfo GetActiveSkillInfo(int activeSkillId)
        {
            ConfActiveSkillInfo result;
            if (m_ActiveSkillInfoMap.TryGetValue(activeSkillId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by avatar info id; an id missing from the file gives null rather than an
        /// exception.
        /// </summary>
        public ConfAvatarInfo GetAvatarInfo(int avatarInfoId)
        {
            ConfAvatarInfo result;
            if (m_AvatarInfoMap.TryGetValue(avatarInfoId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Battle rows are keyed by battle id as written in the table file.
        /// </summary>
        public ConfBattleInfo GetBattleInfo(int battleId)
        {
            ConfBattleInfo result;
            if (m_BattleInfoMap.TryGetValue(battleId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Rows returned here have passed DoCheck, so their SkillBallChanceList holds exactly three
        /// entries.
        /// </summary>
        public ConfBattleWaveInfo GetBattleWaveInfo(int battleWaveId)
        {
            ConfBattleWaveInfo result;
            if (m_BattleWaveInfoMap.TryGetValue(battleWaveId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Rows returned here have passed DoCheck, so StartLine is 0, 1 or 2.
        /// </summary>
        public ConfBattleWaveMonsterInfo GetBattleWaveMonsterInfo(int waveMonsterInfoId)
        {
            ConfBattleWaveMonsterInfo result;
            if (m_BattleWaveMonsterInfoMap.TryGetValue(waveMonsterInfoId, out result))
                return result;
            return null;
        }

        public ConfBufInfo GetBufInfo(int bufId)
        {
            ConfBufInfo result;
            if (m_BufInfoMap.TryGetValue(bufId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Card rows keyed by card id; GetCardInfoMap exposes the same dictionary for callers that
        /// need to enumerate it.
        /// </summary>
        public ConfCardInfo GetCardInfo(int CardId)
        {
            ConfCardInfo result;
            if (m_CardInfoMap.TryGetValue(CardId, out result))
                return result;
            return null;
        }

        public ConfCardPictureInfo GetCardPictureInfo(int cardPictureId)
        {
            ConfCardPictureInfo result;
            if (m_CardPictureInfoMap.TryGetValue(cardPictureId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by ProfessionType, matching the enum parsing done when the table was loaded.
        /// </summary>
        public ConfCardProfessionInfo GetCardProfessionInfo(ProfessionType professionType)
        {
            ConfCardProfessionInfo result;
            if (m_CardProfessionInfoMap.TryGetValue(professionType, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Rows returned here have passed DoCheck: any row with AnimationRes also has a
        /// CommonAnimationName.
        /// </summary>
        public ConfCommonAnimationInfo GetCommonAnimationInfo(int commonAnimationId)
        {
            ConfCommonAnimationInfo result;
            if (m_CommonAnimationInfoMap.TryGetValue(commonAnimationId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// A constant id absent from the file yields null, so callers must handle the missing case
        /// themselves.
        /// </summary>
        public ConfConfigableConst GetConfigableConst(ConfigableConstId configableConstId)
        {
            ConfConfigableConst result;
            if (m_ConfigableConstMap.TryGetValue(configableConstId, out result))
                return result;
            return null;
        }

        public ConfMainUIDialogInfo GetMainUIDialogInfo(int mainUIDialogId)
        {
            ConfMainUIDialogInfo result;
            if (m_MainUIDialogInfoMap.TryGetValue(mainUIDialogId, out result))
                return result;
            return null;
        }

        public ConfMonsterInfo GetMonsterInfo(int monsterId)
        {
            ConfMonsterInfo result;
            if (m_MonsterInfoMap.TryGetValue(monsterId, out result))
                return result;
            return null;
        }

        public ConfPassiveSkillInfo GetPassiveSkillInfo(int passiveSkillId)
        {
            ConfPassiveSkillInfo result;
            if (m_PassiveSkillInfoMap.TryGetValue(passiveSkillId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Template rows keyed by template id; null when the template id is not in the file.
        /// </summary>
        public ConfPropertiesGrowsTemplate GetPropertiesGrowsTemplate(int templateId)
        {
            ConfPropertiesGrowsTemplate result;
            if (m_PropertiesGrowsTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

		public ConfPveInstanceInfo GetPveInstanceInfo(int instanceId)
        {
            ConfPveInstanceInfo result;
            if (m_PveInstanceInfoMap.TryGetValue(instanceId, out result))
                return result;
            return null;
        }

        public ConfFlyObjectInfo GetFlyObjectInfo(int flyObjectId)
        {
            ConfFlyObjectInfo result;
            if (m_FlyObjectInfo.TryGetValue(flyObjectId, out result))
                return result;
            return null;
        }

		public ConfAIInfo GetAIInfo(int aiId)
		{
            ConfAIInfo result;
			if (m_AIInfoMap.TryGetValue(aiId, out result))
				return result;
			return null;
		}

        public ConfPveLevelListInfo GetPveLevelListInfo(int levelListId)
        {
            ConfPveLevelListInfo result;
            if (m_PveLevelListMap.TryGetValue(levelListId, out result))
                return result;
            return null;
        }

        public ConfPveLevelInfo GetPveLevelInfo(int levelId)
        {
            ConfPveLevelInfo result;
            if (m_PveLevelMap.TryGetValue(levelId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// The level is used directly as the key, so the level numbers in the file are the keys
        /// themselves.
        /// </summary>
        public ConfPlayerLevelInfo GetPlayerLevelInfo(int level)
        {
            ConfPlayerLevelInfo result;
            if (m_PlayerLevelInfoMap.TryGetValue(level, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Returns the row count, not the largest key. It equals the top level only when the file
        /// holds levels 1 to N with no gaps. For example, keys 1 to 80 give 80, and keys 1 to 79
        /// plus 100 also give 80.
        /// </summary>
        public int GetMaxPlayerLevel()
        {
            return m_PlayerLevelInfoMap.Count;
        }

        public ConfCardLevelInfo GetCardLevelInfo(int level)
        {
            ConfCardLevelInfo result;
            if (m_CardLevelInfoMap.TryGetValue(level, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by evolution level; a level beyond the last row gives null.
        /// </summary>
        public ConfCardEvolutionLevelInfo GetCardEvolutionLevelInfo(int evolutionLevel)
        {
            ConfCardEvolutionLevelInfo result;
            if (m_CardEvolutionLevelInfoMap.TryGetValue(evolutionLevel, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by over-fly level; note the field lacks the Map suffix but holds a dictionary like
        /// the others.
        /// </summary>
        public ConfCardOverFlyLevelInfo GetCardOverFlyLevelInfo(int overFlyLevel)
        {
            ConfCardOverFlyLevelInfo result;
            if (m_CardOverFlyLevelInfo.TryGetValue(overFlyLevel, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by the card's star count rather than by a separate id, so each star value needs
        /// its own row.
        /// </summary>
        public ConfCardSellBasicInfo GetCardSellBasicInfo(int cardStar)
        {
            ConfCardSellBasicInfo result;
            if (m_CardSellBasicInfoMap.TryGetValue(cardStar, out result))
                return result;
            return null;
        }

        public ConfCardEvolutionCost GetCardEvolutionCost(int costId)
        {
            ConfCardEvolutionCost result;
            if (m_CardEvolutionCostMap.TryGetValue(costId, out result))
                return result;
            return null;
        }

        public ConfCardEvolutionTemplate GetCardEvoutionTemplate(int templateId)
        {
            ConfCardEvolutionTemplate result;
            if (m_CardEvolutionTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Item rows keyed by item id; null for an unknown id.
        /// </summary>
        public ConfItem GetItemInfo(int itemId)
        {
            ConfItem result;
            if (m_ItemMap.TryGetValue(itemId, out result))
                return result;
            return null;
        }

        public ConfStaticBox GetStaticBoxInfo(int sBoxId)
        {
            ConfStaticBox result;
            if (m_StaticBoxMap.TryGetValue(sBoxId, out result))
                return result;
            return null;
        }

        public ConfMultiSelectBox GetMultiSelectBoxInfo(int sBoxId)
        {
            ConfMultiSelectBox result;
            if (m_MultiSelectBoxMap.TryGetValue(sBoxId, out result))
                return result;
            return null;
        }

        public ConfVIPRandomBoxInfo GetVIPRandomBoxInfo(int vipBoxId)
        {
            ConfVIPRandomBoxInfo result;
            if (m_VIPRandomBoxInfoMap.TryGetValue(vipBoxId, out result))
                return result;
            return null;
        }

        public ConfRandomBox GetRandomBoxInfo(int rBoxId)
        {
            ConfRandomBox result;
            if (m_RandomBoxMap.TryGetValue(rBoxId, out result))
                return result;
            return null;
        }

        public ConfArenaNPCInfo GetArenaNpcInfo(int rank)
        {
            return null;
        }

        public ConfNPCTemplate GetNpcTemplate(int templateId)
        {
            ConfNPCTemplate result;
            if (m_NPCTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

        public ConfNPCEquipTemplate GetNpcEquipTemplate(int templateId)
        {
            ConfNPCEquipTemplate result;
            if (m_NPCEquipTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

        public ConfNPCKongfuTemplate GetNpcKongfuTemplate(int templateId)
        {
            ConfNPCKongfuTemplate result;
            if (m_NPCKongfuTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

        public ConfArenaReward GetArenaReward(int rank)
        {
            return null;
        }

        /// <summary>
        /// Looks up a single shop entry; GetArenaShopMap returns the whole dictionary behind it.
        /// </summary>
        public ConfArenaShop GetArenaShopItem(int shopItemId)
        {
            ConfArenaShop result;
            if (m_ArenaShopMap.TryGetValue(shopItemId, out result))
                return result;
            return null;
        }

        public ConfArenaHighestRankReward GetArenaHighestRankReward(int arenaRank)
        {
            return null;
        }

		/// <summary>
		/// Hands out the dictionary itself, so any change a caller makes alters what later lookups
		/// on this loader see.
		/// </summary>
		public Dictionary<int, ConfArenaShop> GetArenaShopMap()
		{
			return m_ArenaShopMap;
		}

        /// <summary>
        /// Keyed by VIP level. The same table is scanned by GetMaxVipLevel to find the top level.
        /// </summary>
        public ConfVIPPrivilege GetVIPPrivilege(int vipLevel)
        {
            ConfVIPPrivilege result;
            if (m_VIPPrivilegeMap.TryGetValue(vipLevel, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Returns the dictionary held by the loader; changes by callers affect GetVIPPrivilege and
        /// the cached result of GetMaxVipLevel on a later first call.
        /// </summary>
        public Dictionary<int, ConfVIPPrivilege> GetVIPPrivilegeMap()
        {
            return m_VIPPrivilegeMap;
        }

        public ConfCardInfo GetRandomCardByCondition(int subStar, ProfessionType profType, List<int> excludeCardId, System.Random rd)
        {
            return null;
        }

        public ConfEquip GetEquipInfo(int equipId)
        {
            ConfEquip result;
            if (m_EquipMap.TryGetValue(equipId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by enhance level, so each level needs its own cost row; a level past the last row
        /// gives null.
        /// </summary>
        public ConfEquipEnhanceCost GetEquipEnhanceCost(int enhanceLevel)
        {
            ConfEquipEnhanceCost result;
            if (m_EquipEnhanceCostMap.TryGetValue(enhanceLevel, out result))
                return result;
            return null;
        }

        public ConfEquipReformTemplate GetEquipReformTemplate(int templateId)
        {
            ConfEquipReformTemplate result;
            if (m_EquipReformTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Uses the advanced reform table only; the normal table is read by
        /// GetNormalEquipReformPropertyInfo with the same key type.
        /// </summary>
        public ConfAdvancedEquipReformPropertyInfo GetAdvancedEquipReformPropertyInfo(EquipReformPropertyId propertyId)
        {
            ConfAdvancedEquipReformPropertyInfo result;
            if (m_AdvancedEquipReformPropertyInfoMap.TryGetValue(propertyId, out result))
                return result;
            return null;
        }

        public ConfNormalEquipReformPropertyInfo GetNormalEquipReformPropertyInfo(EquipReformPropertyId propertyId)
        {
            ConfNormalEquipReformPropertyInfo result;
            if (m_NormalEquipReformPropertyInfoMap.TryGetValue(propertyId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by slot index as stored in the file, not by a separate row id.
        /// </summary>
        public ConfBattleTeamSlotUnlock GetBattleTeamSlotUnlock(int index)
        {
            ConfBattleTeamSlotUnlock result;
            if (m_BattleTeamSlotUnlockMap.TryGetValue(index, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by slot index, in the same way as the battle team slot table.
        /// </summary>
        public ConfAccompanyEquipKongfuUnlock GetAccompanyEquipKongfuUnlock(int index)
        {
            ConfAccompanyEquipKongfuUnlock result;
            if (m_AccompanyEquipKongfuUnlockMap.TryGetValue(index, out result))
                return result;
            return null;
        }

        public ConfKongfu GetKongfuInfo(int kongfuId)
        {
            ConfKongfu result;
            if (m_KongfuMap.TryGetValue(kongfuId, out result))
                return result;
            return null;
        }

        public ConfKongfu GetRandomKongfuBySubType(System.Random rd, KongfuSubType subType)
        {
            return null;
        }

        public ConfKongfuEnhanceTemplate GetKongfuEnhanceTemplate(int templateId)
        {
            ConfKongfuEnhanceTemplate result;
            if (m_KongfuEnhanceTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Looks up the level row, then treats star as a 1-based index into ExpList. For example,
        /// ExpList [100, 250, 400] with star 2 returns 250. A missing level, a null row, star 0 or
        /// a star above the list length returns int.MaxValue cast to uint (2147483647) instead of
        /// throwing.
        /// </summary>
        public uint GetKongfuLevelUpExp(int level, byte star)
        {
            ConfKongfuLevelInfo info;
            if (m_KongfuLevelInfoMap.TryGetValue(level, out info))
            {
                // The range test runs before indexing, so star - 1 never falls outside the list.
                // Star is a byte, so it cannot be negative.
                if (null != info && star <= info.ExpList.Count && star >= 1)
                    return info.ExpList[star - 1];
            }

            return (uint)int.MaxValue;
        }

        public ConfKongfuReformCost GetKongfuReformCost(int costId)
        {
            ConfKongfuReformCost result;
            if (m_KongfuReformCostMap.TryGetValue(costId, out result))
                return result;
            return null;
        }

        public ConfKongfuReformTemplate GetKongfuReformTemplate(int templateId)
        {
            ConfKongfuReformTemplate result;
            if (m_KongfuReformTemplateMap.TryGetValue(templateId, out result))
                return result;
            return null;
        }

        public ConfArenaFightStaticReward GetArenaFightStaticReward(int level)
        {
            ConfArenaFightStaticReward result;
            if (m_ArenaFightStaticRewardMap.TryGetValue(level, out result))
                return result;
            return null;
        }

        public ConfPVPRandomDropLevelBase GetPVPRandomDrop(int level, System.Random rand)
        {
            return null;
        }

        public ConfTimeRewardDropInfo GetTimeRewardDropInfo(System.Random rand)
        {
            return null;
        }

        public ConfKongfuFightStaticReward GetKongfuFightStaticReward(int level)
        {
            ConfKongfuFightStaticReward result;
            if (m_KongfuFightStaticRewardMap.TryGetValue(level, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Mystery shop entries keyed by shop item id; null for an unknown id.
        /// </summary>
        public ConfMysteryShop GetMysteryShopItem(int shopItemId)
        {
            ConfMysteryShop result;
            if (m_MysteryShopMap.TryGetValue(shopItemId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Guild shop entries keyed by shop item id, held separately from the arena and mystery
        /// shops.
        /// </summary>
        public ConfGuildShop GetGuildShopItem(int shopItemId)
        {
            ConfGuildShop result;
            if (m_GuildShopMap.TryGetValue(shopItemId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by guild level; a level past the last row gives null.
        /// </summary>
        public ConfGuildLevelInfo GetGuildLevelInfo(int lv)
        {
            ConfGuildLevelInfo result;
            if (m_GuildLevelInfoMap.TryGetValue(lv, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Linear scan, because the table is keyed by row id while the search is by the pair
        /// KongfuStar and Num. The first row that matches both is returned, or null if none does,
        /// and every call walks the whole table.
        /// </summary>
        public ConfGuildPrayPointMultiInfo GetGuildPrayPointMultiInfo(byte kongfuStar, int num)
        {
            foreach (KeyValuePair<int, ConfGuildPrayPointMultiInfo> KVPair in m_GuildPrayPointMultiInfoMap)
            {
                if (KVPair.Value.KongfuStar == kongfuStar && KVPair.Value.Num == num)
                {
                    return KVPair.Value;
                }
            }

            return null;
        }

        public ConfGuildPrayRandomRewardInfo GetGuildPrayRandomRewardInfo(int prayPoint)
        {
            return null;
        }

        public ConfGuildPrayRankRewardInfo GetGuildPrayRankRewardInfo(int rank)
        {
            return null;
        }

        public ConfActiveInstanceInfo GetActiveInstanceInfo(int instanceId)
        {
            ConfActiveInstanceInfo result;
            if (m_ActiveInstanceInfoMap.TryGetValue(instanceId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by the PropertiesId enum, so a value with no row in the file gives null.
        /// </summary>
        public ConfPropertiesNameInfo GetPropertiesNameInfo(PropertiesId id)
        {
            ConfPropertiesNameInfo result;
            if (m_PropertiesNameMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public List<KeyValuePair<int, ConfActiveInstanceBonus>> GetActiveInstanceBonus(DateTime now)
        {
            return null;
        }

        /// <summary>
        /// Single recharge entry by id; GetMallRechargeMap exposes the full table.
        /// </summary>
        public ConfMallRecharge GetMallRechargeInfo(int rechargeId)
        {
            ConfMallRecharge result;
            if (m_MallRechargeMap.TryGetValue(rechargeId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Typed as IEnumerable, but the object returned is the loader's dictionary itself.
        /// </summary>
        public IEnumerable<KeyValuePair<int, ConfMallRecharge>> GetMallRechargeMap()
        {
            return m_MallRechargeMap;
        }

        public IEnumerable<KeyValuePair<int, ConfFirstRechargeGiftBox>> GetFirstRechargeGfitBoxMap()
        {
            return m_FirstRechargeGiftBoxMap;
        }

        public IEnumerable<KeyValuePair<int, ConfSignInInfo>> GetSignInInfoMap()
        {
            return m_SignInInfoMap;
        }

        /// <summary>
        /// Keyed by sign-in day number; a day without a row gives null.
        /// </summary>
        public ConfSignInInfo GetSignInInfo(int day)
        {
            ConfSignInInfo result;
            if (m_SignInInfoMap.TryGetValue(day, out result))
                return result;
            return null;
        }

        /// <summary>
        /// The table is int-keyed, so the DailyTaskType is cast to its underlying int. The file's
        /// ids must equal the enum values for lookups to hit.
        /// </summary>
        public ConfDailyTaskInfo GetDailyTaskInfo(DailyTaskType taskType)
        {
            ConfDailyTaskInfo result;
            if (m_DailyTaskInfoMap.TryGetValue((int)taskType, out result))
                return result;
            return null;
        }

        public IEnumerable<KeyValuePair<int, ConfDailyTaskInfo>> GetDailyTaskInfoMap()
        {
            return m_DailyTaskInfoMap;
        }

        /// <summary>
        /// Keyed by bonus box index as written in the file.
        /// </summary>
        public ConfDailyTaskBonusBox GetDailyTaskBonusBox(int boxIndex)
        {
            ConfDailyTaskBonusBox result;
            if (m_DailyTaskBonusBoxMap.TryGetValue(boxIndex, out result))
                return result;
            return null;
        }

        public ConfJuxianzhuangInstanceInfo GetJuxianzhuangInstanceInfo(int instanceId)
        {
            ConfJuxianzhuangInstanceInfo result;
            if (m_JuxianzhuangInstanceInfoMap.TryGetValue(instanceId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// A missing id never yields null: a new row is built on each call with StringId "0" and
        /// Value set to defaultValue, so callers can read Value directly. For example, an unknown
        /// id with defaultValue "OK" returns a row whose Value is "OK", and nothing is cached. A
        /// null id throws ArgumentNullException from the dictionary.
        /// </summary>
        public ConfStringTable GetStringTableInfo(string id, string defaultValue = "")
        {
            ConfStringTable result;
            if (m_StringTablesMap.TryGetValue(id, out result))
                return result;
            else
            {
                result = new ConfStringTable();
                result.StringId = "0";
                result.Value = defaultValue;
                return result;
            }
        }

        /// <summary>
        /// Treats the filter buffer as a bitmap with one bit per UTF-16 code unit. The byte index
        /// is the code unit divided by 8 and the bit index is the remainder. For example, 'A' (65)
        /// tests bit 1 of byte 8. A name passes only if every code unit's bit is set, so the first
        /// clear bit returns false, and an empty string returns true.
        /// </summary>
        public bool NameCharacterValidCheck(string strCharacter)
        {
            // Each code unit is tested on its own, so both halves of a surrogate pair need their
            // bits set. The buffer must hold at least code/8 + 1 bytes for the highest code unit
            // tested, which 8192 bytes covers for all 65536 values.
            for (ushort i = 0; i < strCharacter.Length; i++)
            {
                int arrayIndex = strCharacter[i] / 8;
                int bitIndex = strCharacter[i] % 8;

                if ((m_arNameFilterBuf[arrayIndex] & (1 << bitIndex)) == 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// For each banned word, a case-insensitive containment test decides whether to run a
        /// case-insensitive regex replace. That replace turns every occurrence into a single
        /// asterisk, whatever its length. For example, "Hello BadWord!" with the word "badword"
        /// becomes "Hello *!". Words are used as regex patterns, so characters such as '.' or '+'
        /// keep their regex meaning. Each word is applied to the text already changed by earlier
        /// words.
        /// </summary>
        public string CheckAndReplaceMaskWordInfo(string info)
        {
            foreach (KeyValuePair<int, ConfMaskWordInfo> KVPair in m_MaskWordInfoMap)
            {
                // The lowercase Contains test skips the regex work for words that do not appear in
                // the text.
                if (info.ToLower().Contains(KVPair.Value.Name.ToLower()))
                {
                    info = Regex.Replace(info, KVPair.Value.Name, "*", RegexOptions.IgnoreCase);
                }
            }
            return info;
        }

        /// <summary>
        /// Keyed by ProfessionType, matching the enum-keyed load in Initialize.
        /// </summary>
        public ConfProfessionSkillBall GetProfessionSkillBall(ProfessionType profession)
        {
            ConfProfessionSkillBall result;
            if (m_ProfessionSkillBallMap.TryGetValue(profession, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Returns the instance dictionary typed as IEnumerable; GetPveInstanceInfo reads the same
        /// map by id.
        /// </summary>
        public IEnumerable<KeyValuePair<int, ConfPveInstanceInfo>> GetPveInstanceInfoMap()
        {
            return m_PveInstanceInfoMap;
        }

        public Dictionary<int, ConfKongfuRobNPCInfo> GetKongfuRobNpcInfoMap()
        {
            return null;
        }

        /// <summary>
        /// Returns the arena reward dictionary held by the loader.
        /// </summary>
        public Dictionary<int, ConfArenaReward> GetArenaRewardMap()
        {
            return m_ArenaRewardMap;
        }

        /// <summary>
        /// Keyed by the int gacha type, so each type has at most one row.
        /// </summary>
        public ConfGachaInfo GetGachaInfo(int gachaType)
        {
            ConfGachaInfo result;
            if (m_GachaInfoMap.TryGetValue(gachaType, out result))
                return result;
            return null;
        }

        public ConfRechargeActiveInfo GetRechargeActiveInfoByTime(DateTime now)
        {
            return null;
        }

        public ConfRechargeActiveInfo GetRechargeActiveInfoById(int activeId)
        {
            return null;
        }

        public ConfRechargeActiveRewardInfo GetRechargeActiveRewardInfo(int id)
        {
            return null;
        }

        public ConfRechargeActiveRewardTemplate GetConfRechargeActiveRewardTemplate(int id)
        {
            return null;
        }

        public ConfDailyRechargeActiveInfo GetDailyRechargeActiveInfoByTime(DateTime now)
        {
            return null;
        }

        public ConfDailyRechargeActiveInfo GetDailyRechargeActiveInfoById(int activeId)
        {
            return null;
        }

        public ConfConsumeActiveInfo GetConsumeActiveInfoByTime(DateTime now)
        {
            return null;
        }

        public ConfConsumeActiveInfo GetConsumeActiveInfoById(int activeId)
        {
            return null;
        }

        /// <summary>
        /// Mail templates keyed by config id.
        /// </summary>
        public ConfMailInfo GetMailInfo(int configId)
        {
            ConfMailInfo result;
            if (m_MailInfoMap.TryGetValue(configId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by purchase count, so each count needs its own row, and a count past the last row
        /// yields null.
        /// </summary>
        public ConfStrengthEnergySupplement GetStrengthEnergySupplement(int buyCount)
        {
            ConfStrengthEnergySupplement result;
            if (m_StrengthEnergySupplement.TryGetValue(buyCount, out result))
                return result;
            return null;
        }

        public ConfMainSceneUIFunctionLevelRequirement GetMainSceneUIFunctionLevelRequirement(UIFunctionType functionType)
        {
            ConfMainSceneUIFunctionLevelRequirement result;
            if (m_MainSceneUIFunctionLevelRequirementMap.TryGetValue(functionType, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Exposes the enum-keyed requirement table itself for callers that need to enumerate every
        /// function.
        /// </summary>
        public IEnumerable<KeyValuePair<UIFunctionType, ConfMainSceneUIFunctionLevelRequirement>> GetMainSceneUIFunctionLevelRequirementMap()
        {
            return m_MainSceneUIFunctionLevelRequirementMap;
        }

        /// <summary>
        /// Announcements keyed by id; the same map is scanned by GetClientOnlySystemAnnouncement.
        /// </summary>
        public ConfSystemAnnouncement GetSystemAnnouncement(int id)
        {
            ConfSystemAnnouncement result;
            if (m_SystemAnnouncementMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Collects the Content of every announcement whose Type is ClientOnly and returns one
        /// picked with UnityEngine.Random.Range. Its int overload excludes the upper bound, so
        /// every index from 0 to Count - 1 is possible. For example, three matches give index 0, 1
        /// or 2. With no matches it returns an empty string.
        /// </summary>
        public string GetClientOnlySystemAnnouncement()
        {
            List<string> retList = new List<string>();
            foreach (KeyValuePair<int, ConfSystemAnnouncement> KVPair in m_SystemAnnouncementMap)
            {
                if (KVPair.Value.Type == AnnouncementType.ClientOnly)
                {
                    retList.Add(KVPair.Value.Content);
                }
            }

            // Range(0, 0) is computed even for an empty list. The Count test below keeps that
            // index from being used.
            int retIndex = UnityEngine.Random.Range(0, retList.Count);

            if (retList.Count > 0)
                return retList[retIndex];

            return string.Empty;
        }

        public ConfTimeLimitedGachaInfo GetCurrentTimeLimitedGachaInfo(int activeId)
        {
            return null;
        }

        public ConfTimeLimitedGachaInfo GetNextTimeLimitedGachaInfo(int realmId, int activeId)
        {
            return null;
        }

        public ConfTimeLimitedCircleInfo GetTimeLimitedCircleInfo(int realmId)
        {
            return null;
        }

        public ConfTimeLimitedGachaReward GetTimeLimitedGachaReward(int rank, int configId)
        {
            return null;
        }

        public IEnumerable<KeyValuePair<int, ConfTimeLimitedGachaReward>> GetAllTimeLimitedGachaRewardInfo()
        {
            return null;
        }

        /// <summary>
        /// Returns a new list of every kongfu whose IsFragmentKeepExsit equals the flag, so passing
        /// false gives the complement of passing true. The list is new on each call, but its items
        /// are the rows held in the table.
        /// </summary>
        public List<ConfKongfu> GetKeepExistKongfuList(bool isAlwaysExist)
        {
            List<ConfKongfu> retList = new List<ConfKongfu>();
            foreach (KeyValuePair<int, ConfKongfu> KVPair in m_KongfuMap)
            {
                if (KVPair.Value.IsFragmentKeepExsit == isAlwaysExist)
                {
                    retList.Add(KVPair.Value);
                }
            }

            return retList;
        }

        /// <summary>
        /// Finds the highest VIP level once and caches it in MaxVIPLevel.
        /// </summary>
        public int GetMaxVipLevel()
        {
            // 0 doubles as the not-yet-computed marker. If no row has LevelUpRechargeNum 0, the
            // value stays 0 and the table is scanned again on every call.
            if (this.MaxVIPLevel == 0)
            {
                foreach (var item in m_VIPPrivilegeMap)
                {
                    // The first row, in dictionary enumeration order, that needs no recharge to
                    // level up supplies the answer. For example, with rows for levels 0 to 15
                    // where only level 15 has 0, the result is 15.
                    if (item.Value.LevelUpRechargeNum == 0)
                    {
                        MaxVIPLevel = item.Value.VIPLevel;
                        break;
                    }
                }
            }

            return MaxVIPLevel;
        }

        /// <summary>
        /// Scans every story for the first whose BattleId equals the given level id and whose
        /// trigger type matches; null if none matches.
        /// </summary>
        public ConfBattleStory GetBattleStoryWithLevelIdAndStoryType(int _levelId, StoryTriggerType _type)
        {
            foreach(var story in m_BattleStoryMap)
            {
                if (story.Value.BattleId == _levelId && story.Value.StoryTrigerType == _type)
                    return story.Value;
            }
            return null;
        }

        /// <summary>
        /// Builds a chain of consecutive board ids from the start id. The start row is always
        /// added, and while the last added row's StoryEndFlag is true, the row at the next id
        /// (previous + 1) is appended. For example, start 10 with flags true, true, false on rows
        /// 10, 11 and 12 returns those three rows. A missing start id logs an error and returns an
        /// empty list. A missing next id inside the chain throws KeyNotFoundException from the
        /// indexer.
        /// </summary>
        public List<ConfStoryBoard> GetStoryBoardListWithStartId(int _startId)
        {
            List<ConfStoryBoard> retList = new List<ConfStoryBoard>();
            if (m_StoryBoardMap.ContainsKey(_startId))
            {
                ConfStoryBoard retBoard = m_StoryBoardMap[_startId];
                retList.Add(retBoard);
                while(retBoard.StoryEndFlag)
                {
                    retBoard = m_StoryBoardMap[++_startId];
                    retList.Add(retBoard);
                }
            }else{
                // Logs and falls through to return the empty list instead of throwing, so callers
                // get a list in every case except a broken chain.
                Debug.LogError("StoryBoard Id not found");
            }
                
            return retList;
        }

        /// <summary>
        /// Looks up the map rebuilt by SoundId in Initialize; an unknown id gives null. A null id
        /// throws ArgumentNullException from ContainsKey.
        /// </summary>
        public ConfSoundPathTable GetSoundPathWithId(string _id)
        {
            if (m_SoundPathMap.ContainsKey(_id))
                return m_SoundPathMap[_id];
            return null;
        }

        public IEnumerable<KeyValuePair<int, ConfUserGuideData>> GetUserGuideDataDict()
        {
            return m_userGuideDataMap;
        }

        public ConfUserGuideData GetUserGuideById(int userGuideId)
        {
            ConfUserGuideData result;
            if (m_userGuideDataMap.TryGetValue(userGuideId, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Returns the whole level-up reward table held by the loader.
        /// </summary>
        public IEnumerable<KeyValuePair<int, ConfPlayerLevelProfit>> GetAllPlayerLevelProfitInfo()
        {
            return m_PlayerLevelProfitMap;
        }

        public ConfPlayerLevelProfit GetPlayerLevelProfitInfoByIndex(int index)
        {
            ConfPlayerLevelProfit result;
            if (m_PlayerLevelProfitMap.TryGetValue(index, out result))
                return result;
            return null;
        }

        public ConfCardLinkInfo GetCardLinkInfo(int id)
        {
            ConfCardLinkInfo result;
            if (m_CardLinkInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public ConfAdventrueEventInfo GetAdventrueEventInfo(int id)
        {
            ConfAdventrueEventInfo result;
            if (m_AdventrueEventInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public ConfAdventrueHonourBufInfo GetAdventrueHonourBufInfo(int id)
        {
            ConfAdventrueHonourBufInfo result;
            if (m_AdventrueHonourBufInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by adventure level; a level past the last row gives null.
        /// </summary>
        public ConfAdventrueLevelInfo GetAdventrueLevelInfo(int level)
        {
            ConfAdventrueLevelInfo result;
            if (m_AdventrueLevelInfoMap.TryGetValue(level, out result))
                return result;
            return null;
        }

        public ConfAdventrueRoadInfo GetAdventrueRoadInfo(int type)
        {
            return null;
        }

        public ConfTreasureHuntInfo GetTreasureHuntInfoByRand(System.Random rand, int viplevel)
        {
            return null;
        }

        public ConfTreasureHuntInfo GetTreasureHuntInfoById(int id)
        {
            ConfTreasureHuntInfo result;
            if (m_TreasureHuntInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public ConfTreasureHuntCheckerboardInfo GetTreasureHuntCheckerboardInfoById(int id)
        {
            ConfTreasureHuntCheckerboardInfo result;
            if (m_TreasureHuntCheckerboardInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public ConfTreasureHuntMapCircleInfo GetTreasureHuntMapCircleInfoById(int id)
        {
            ConfTreasureHuntMapCircleInfo result;
            if (m_TreasureHuntMapCircleInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public ConfTreasureHuntMapCircleGroupInfo GetTreasureHuntMapCircleGroupInfoById(int id)
        {
            ConfTreasureHuntMapCircleGroupInfo result;
            if (m_TreasureHuntMapCircleGroupInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Searches the checkerboard table for the first cell holding this item type and id and
        /// returns its SortId. When nothing matches it returns 0, so a real SortId of 0 cannot be
        /// told apart from a miss.
        /// </summary>
        public int GetSortIdByItemInfo(ItemType type, int id)
        {
            foreach (KeyValuePair<int, ConfTreasureHuntCheckerboardInfo> KVPair in m_TreasureHuntCheckerboardInfoMap)
            {
                if (KVPair.Value.ItemType == type && KVPair.Value.ItemId == id)
                {
                    return KVPair.Value.SortId;
                }
            }

            return 0;
        }

        public ConfPlayerFightPowerGift GetFightPowerGiftByIndex(int index)
        {
            ConfPlayerFightPowerGift result;
            if (m_PlayerFightPowerGiftMap.TryGetValue(index, out result))
                return result;
            return null;
        }

        public Dictionary<int, ConfPlayerFightPowerGift> GetFightPowerGiftMap()
        {
            return m_PlayerFightPowerGiftMap;
        }

        public ConfSFExpressTaskInfo GetSFExpressTaskInfo(int id)
        {
            ConfSFExpressTaskInfo result;
            if (m_SFExpressTaskInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Keyed by sub-star count; a count without a row gives null.
        /// </summary>
        public ConfCardSubStartInfo GetCardSubStartInfo(int substar)
        {
            ConfCardSubStartInfo result;
            if (m_CardSubStartInfoMap.TryGetValue(substar, out result))
                return result;
            return null;
        }
        
        #region 随机名
        /// <summary>
        /// Joins one random first, middle and last part. An empty pool contributes null, which
        /// string concatenation treats as empty. So with an empty middle pool the result is first
        /// plus last, and with all pools empty it is an empty string.
        /// </summary>
        public string GetRandomName()
        {
            return GetListRandomItem(m_playerRandomNameInfoMap_FirstName) + GetListRandomItem(m_playerRandomNameInfoMap_MiddleName) + GetListRandomItem(m_playerRandomNameInfoMap_LastName);
        }

        private string GetListRandomItem(List<string> list)
        {
            // Returns null rather than throwing, so GetRandomName can still join the parts from
            // the other pools.
            if(list.Count == 0) return null;

            // The int overload of Range excludes the upper bound, so the index stays within 0 to
            // Count - 1.
            int randomIndex = UnityEngine.Random.Range(0, list.Count);

            return list[randomIndex];
        }
        #endregion

        /// <summary>
        /// Hands out the card dictionary itself; edits by callers change what GetCardInfo returns.
        /// </summary>
        public Dictionary<int, ConfCardInfo> GetCardInfoMap()
        {
            return m_CardInfoMap;
        }

        public Dictionary<int, ConfKongfu> GetKongfuMap()
        {
            return m_KongfuMap;
        }

        public Dictionary<int, ConfEquip> GetEquipMap()
        {
            return m_EquipMap;
        }

        /// <summary>
        /// Activity rows keyed by id; GetDaoChangActivityMap returns the whole table.
        /// </summary>
        public ConfDaoChangActivityInfo GetDaoChangActivityInfo(int id)
        {
            ConfDaoChangActivityInfo result;
            if (m_DaoChangActivityInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public IEnumerable<KeyValuePair<int, ConfDaoChangActivityInfo>> GetDaoChangActivityMap()
        {
            return m_DaoChangActivityInfoMap;
        }

        public ConfDaoChangRewardDetailData GetDaoChangRewardDetailData(int id)
        {
            ConfDaoChangRewardDetailData result;
            if (m_DaoChangRewardDetailDataMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public ConfDaoChangSuperBuffInfo GetDaoChangSuperBuffInfo(int id)
        {
            ConfDaoChangSuperBuffInfo result;
            if (m_DaoChangSuperBuffInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public ConfDaoChangActivityGroupInfo GetDaoChangActivityGroupInfo(int id)
        {
            ConfDaoChangActivityGroupInfo result;
            if (m_DaoChangActivityGroupInfoMap.TryGetValue(id, out result))
                return result;
            return null;
        }

        public IEnumerable<KeyValuePair<int, ConfDaoChangActivityGroupInfo>> GetDaoChangActivityGroupInfoMap()
        {
            return m_DaoChangActivityGroupInfoMap;
        }

        /// <summary>
        /// Always reads the row with key 1 through the indexer. Unlike the TryGetValue getters, a
        /// missing row throws KeyNotFoundException instead of returning null.
        /// </summary>
        public ConfDaoChangActivityTimeInfo GetDaoChangActivityTimeInfo()
        {
            return m_DaoChangActivityTimeInfoMap[1];
        }

        public ConfDaoChangActivityOpenTime GetDaoChangActivityOpenTime(int realmId)
        {
            return null;
        }
        #endregion
    }
}

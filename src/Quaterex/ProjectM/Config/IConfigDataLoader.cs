/*
 * Groups the lookups into three kinds: single rows fetched by id or enum key, whole tables
 * returned as maps for screens that list every row, and a few text helpers for player names,
 * masked words and announcements. The PVE level-list lookup is not part of it, so
 * ClientPveInstanceInfo casts the loader to ClientConfigDataLoader to reach it.
 */
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// The design-table lookups the game logic makes through LogicDataHelper.ConfigDataLoader.
    /// ClientConfigDataLoader implements it; a lookup of an unknown id gives null.
    /// </summary>
    public interface IConfigDataLoader
    {
        ConfStringTable GetStringTableInfo(string id, string defaultValue = "");

        ConfConfigableConst GetConfigableConst(ConfigableConstId configableConstId);

        ConfCardInfo GetCardInfo(int CardId);

        ConfPlayerLevelInfo GetPlayerLevelInfo(int level);

        /// <summary>
        /// Keyed by id. PlayerContext copies the values of this map and of the kongfu and equipment
        /// maps into sorted book lists once, then keeps them.
        /// </summary>
        Dictionary<int, ConfCardInfo> GetCardInfoMap();

        Dictionary<int, ConfKongfu> GetKongfuMap();

        Dictionary<int, ConfEquip> GetEquipMap();

        ConfCardPictureInfo GetCardPictureInfo(int cardPictureId);

        ConfAvatarInfo GetAvatarInfo(int avatarInfoId);

        ConfCommonAnimationInfo GetCommonAnimationInfo(int commonAnimationId);

        ConfActiveSkillInfo GetActiveSkillInfo(int activeSkillId);

        ConfAIInfo GetAIInfo(int aiId);

        ConfBufInfo GetBufInfo(int bufId);

        ConfEquip GetEquipInfo(int equipId);

        ConfEquipEnhanceCost GetEquipEnhanceCost(int enhanceLevel);

        ConfEquipReformTemplate GetEquipReformTemplate(int templateId);

        ConfPropertiesGrowsTemplate GetPropertiesGrowsTemplate(int templateId);

        ConfKongfu GetKongfuInfo(int kongfuId);

        ConfKongfuEnhanceTemplate GetKongfuEnhanceTemplate(int templateId);

        /// <summary>
        /// ClientMallItemInfo calls this only for entries of ItemType.Item.
        /// </summary>
        ConfItem GetItemInfo(int itemId);

        ConfStaticBox GetStaticBoxInfo(int sBoxId);

        /// <summary>
        /// OnShopListAck maps each shop item id through this and keeps a null in place of an
        /// unknown id.
        /// </summary>
        ConfMysteryShop GetMysteryShopItem(int shopItemId);

        ConfDailyTaskInfo GetDailyTaskInfo(DailyTaskType taskType);

        ConfDailyTaskBonusBox GetDailyTaskBonusBox(int boxIndex);

        ConfMainSceneUIFunctionLevelRequirement GetMainSceneUIFunctionLevelRequirement(UIFunctionType functionType);

        /// <summary>
        /// Pairs each UI function with its level requirement, so callers can walk every rule
        /// instead of asking for one at a time.
        /// </summary>
        IEnumerable<KeyValuePair<UIFunctionType, ConfMainSceneUIFunctionLevelRequirement>> GetMainSceneUIFunctionLevelRequirementMap();

        ConfAdventrueEventInfo GetAdventrueEventInfo(int id);

        ConfAdventrueHonourBufInfo GetAdventrueHonourBufInfo(int id);

        bool NameCharacterValidCheck(string strCharacter);

        string CheckAndReplaceMaskWordInfo(string info);

        string GetRandomName();

        string GetClientOnlySystemAnnouncement();
        /// <summary>
        /// PMCommonUtility plays the Value of the returned row and skips a null.
        /// </summary>
        ConfSoundPathTable GetSoundPathWithId(string _id);

        ConfBattleInfo GetBattleInfo(int battleId);

        ConfBattleWaveInfo GetBattleWaveInfo(int battleWaveId);

        ConfBattleWaveMonsterInfo GetBattleWaveMonsterInfo(int waveMonsterInfoId);

        ConfMonsterInfo GetMonsterInfo(int monsterId);

        ConfPassiveSkillInfo GetPassiveSkillInfo(int passiveSkillId);

        ConfFlyObjectInfo GetFlyObjectInfo(int flyObjectId);

        /// <summary>
        /// Each difficulty of a PVE instance builds its levels through this, one call per id in the
        /// level list's sort order.
        /// </summary>
        ConfPveLevelInfo GetPveLevelInfo(int levelId);
    }
}

// Imported by the table files and the loader; nothing in them is used.
namespace Quaterex.ClientCommon
{
}

namespace Quaterex.ProjectM.Battle
{
}

namespace Quaterex.ProjectM.Net.Data
{
}

namespace Quaterex.ProjectM.Core.Log
{
}

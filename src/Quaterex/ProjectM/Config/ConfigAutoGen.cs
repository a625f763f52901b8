/*
 * Serializable row and entry classes for many config tables, with fields only and no methods.
 * Conf-prefixed classes are table rows keyed by an int field, and the rest are nested entries that
 * those rows hold in lists. Many entries share the shape ItemType, int Id and uint Num but remain
 * separate types, so one cannot be assigned to another. List fields start empty, so a freshly
 * built row never holds a null list.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
  [Serializable]
  public class ConfPropertiesNameInfo
  {
    public int PropertiesId;
    public string PropertiesName;
    /// <summary>
    /// A byte, so the type code is limited to 0 to 255.
    /// </summary>
    public byte PropertiesType;
  }

  [Serializable]
  public class ConfRandomBox
  {
    public int ID;
  }

  [Serializable]
  public class ConfRareGachaPool
  {
    public int ID;
    public int CardId;
  }

  [Serializable]
  public class ConfRechargeActiveInfo
  {
    public int ActiveId;
  }

  [Serializable]
  public class ConfRechargeActiveRewardInfo
  {
    public int ID;
  }

  [Serializable]
  public class ConfRechargeActiveRewardTemplate
  {
    public int ID;
  }
  //卡件进化
  [Serializable]
  public class CardEvolutionCostItemList
  {
    public int ItemId;
    /// <summary>
    /// Every Num field in this file is a uint, so counts cannot be negative.
    /// </summary>
    public uint Num;
  };

  [Serializable]
  public class CardEvolutionCostCardList
  {
    public int CardId;
    public uint Num;
  };

  [Serializable]
  public class CardInfoEquipLink
  {
    /// <summary>
    /// CardInfoEquipLink and CardInfoKongfuLink differ only in their first field, EquipId versus
    /// KongfuId.
    /// </summary>
    public int EquipId;
    public int BufId;
    public string LinkName;
    public string LinkDes;
  };

  [Serializable]
  public class CardInfoKongfuLink
  {
    public int KongfuId;
    public int BufId;
    public string LinkName;
    public string LinkDes;
  };

  [Serializable]
  public class UserGuideDataContent
  {
    public ItemType Type;
    public int Id;
    public uint Num;
    /// <summary>
    /// A short, so the index stays within -32768 to 32767.
    /// </summary>
    public short Index;
  }

  [Serializable]
  public class SFExpressTaskInfoRewardItemList
  {
    /// <summary>
    /// Unlike the other item entries, these fields start with a lowercase letter, so any lookup by
    /// field name must match that case.
    /// </summary>
    public ItemType itemType;
    public int itemId;
  }


  [Serializable]
  public class KongfuReformCostItemList
  {
    public int ItemId;
    public uint Num;
  }
  [Serializable]
  public class KongfuReformCostKongfuList
  {
    public int KongfuId;
    public uint Num;
  };

  [Serializable]
  public class PveLevelInfoItemDropList
  {
    public ItemType Type;
    public int Id;
    /// <summary>
    /// Weight is a plain int beside Type and Id; boss drops use the separate
    /// PveLevelInfoBossItemDropList type, which has the same fields.
    /// </summary>
    public int Weight;
  }
  [Serializable]
  public class PveLevelInfoBossItemDropList
  {
    public ItemType Type;
    public int Id;
    public int Weight;
  }

  // 任务表
  [Serializable]
  public class DailyTaskInfoReward
  {
    public ItemType Type;
    public int Id;
    public uint Num;
  }

  [Serializable]
  public class DailyTaskBonusBoxReward
  {
    public ItemType Type;
    public int Id;
    public uint Num;
  }

  // 签到活动
  [Serializable]
  public class ConfSignInInfo
  {
    public int Day;
    public bool IsPreciousGift;
    public List<SignInInfoContent> Content = new List<SignInInfoContent>();
  }

  [Serializable]
  public class SignInInfoContent
  {
    public ItemType Type;
    public int Id;
    public uint Num;
  }

  [Serializable]
  public class StaticBoxContent
  {
    public ItemType Type;
    public int Id;
    public uint Num;
  }
  
  [Serializable]
  public class MultiSelectBoxContent
  {
    public ItemType Type;
    public int Id;
    public uint Num;
  }

  [Serializable]
  public class AdventrueLevelInfoContent
  {
    public ItemType Type;
    public int Id;
    public uint Num;
  }

  [Serializable]
  public class ConfSoundPathTable
  {
    /// <summary>
    /// Each row carries both an int key and a string key for the same entry, and nothing here keeps
    /// the two in step. ConfStringTable follows the same layout.
    /// </summary>
    public int SoundIntId;
    public string SoundId;
    public string Value;
  }

  [Serializable]
  public class ConfSFExpressTaskInfo
  {
    public int ID;
    /// <summary>
    /// TaskType and TimeType are enums, and each is followed by an int value (TaskParam, Time) kept
    /// next to it.
    /// </summary>
    public SFExpressTaskType TaskType;
    public int TaskParam;
    public SFExpressTimeType TimeType;
    public int Time;
    /// <summary>
    /// The numbered fields run in parallel: two SubStarNeed values, three ResultDesc strings and
    /// three Reward lists.
    /// </summary>
    public int SubStarNeed1;
    public int SubStarNeed2;
    public string Name;
    public string Desc;
    public string ConditionDesc;
    public string ResultDesc1;
    public string ResultDesc2;
    public string ResultDesc3;
    public string HeadIconPath;
    /// <summary>
    /// The Reward lists hold bare ints, while RewardItemList holds typed item entries.
    /// </summary>
    public List<int> Reward1 = new List<int>();
    public List<int> Reward2 = new List<int>();
    public List<int> Reward3 = new List<int>();
    public List<SFExpressTaskInfoRewardItemList> RewardItemList = new List<SFExpressTaskInfoRewardItemList>();
  }

  [Serializable]
  public class ConfServerFunctionMiscInfo
  {
    public int ID;
  }

  [Serializable]
  public class ConfStoryBoard
  {
    public int StoryBoardId;
    public string IconSpriteInfo;
    public string Name;
    /// <summary>
    /// A bool, so only two sides are possible.
    /// </summary>
    public bool Side;
    public string Line;
    public bool StoryEndFlag;
  }

  [Serializable]
  public class ConfStringTable
  {
    public int StringIntId;
    public string StringId;
    public string Value;
  }

  [Serializable]
  public class ConfStrengthEnergySupplement
  {
    public int SupplementCount;
    public int StrengthSupplementCost;
    public int EnergySupplementCost;
  }

  [Serializable]
  public class ConfSuperRareGachaPool
  {
    public int ID;
    public int CardId;
  }

  //新增 公告表
  [Serializable]
  public class ConfSystemAnnouncement
  {
    public int ID;
    public string Content;
    /// <summary>
    /// Content is the announcement text, tagged with an AnnouncementType.
    /// </summary>
    public AnnouncementType Type;
  }

  [Serializable]
  public class ConfTestAccount
  {
    public int ID;
  }

  [Serializable]
  public class ConfTimeLimitedCircleInfo
  {
    public int ID;
  }

  [Serializable]
  public class ConfTimeLimitedGachaInfo
  {
    public int ID;
  }
  [Serializable]
  public class ConfTimeLimitedGachaPool
  {
    public int ID;
    public int CardId;
  }
  [Serializable]
  public class ConfTimeLimitedGachaReward
  {
    public int ID;
  }

  [Serializable]
  public class ConfTimeRewardDropInfo
  {
    public int ID;
  }

  [Serializable]
  public class ConfTreasureHuntCheckerboardInfo
  {
    public int ID;
    /// <summary>
    /// One CheckerboardType plus a single item triple; ItemNum is a ushort, so it is at most 65535.
    /// </summary>
    public CheckerboardType EventType;

    public string Name;
    public string Desc;

    public ItemType ItemType;
    public int ItemId;
    public ushort ItemNum;

    public int SortId;
    public bool IsRare;
    public string IconPath;
  }

  [Serializable]
  public class ConfTreasureHuntInfo
  {
    public int ID;
  }

  [Serializable]
  public class ConfTreasureHuntMapCircleGroupInfo
  {
    public int ID;
  }

  [Serializable]
  public class ConfTreasureHuntMapCircleInfo
  {
    public int ID;
  }

  // 行动指引--xiaoman跟离地效果
  [Serializable]
  public class ConfUserGuideData
  {
    // 行动指引ID
    public int UserGuideId;
    // 行动指引显示位置
    public string Location;
    public bool ShowUserGuideUI;
    public int StoryBoardId;
    /// <summary>
    /// Trigger, LevelUnlockedCond and Param are raw strings, so any parsing happens wherever they
    /// are read.
    /// </summary>
    public string Trigger;
    public bool NeedNtfServer;
    public string Desc;
    public string UserGuideUIRootName;
    public string XiaomanUIRootName;
    /// <summary>
    /// The two separate flags allow activation on UI loading, on UI click, on both or on neither.
    /// </summary>
    public bool IsActivateByUILoading;
    public string LevelUnlockedCond;
    public bool IsActivateByUIClicked;
    public string Param;
    public List<UserGuideDataContent> Content = new List<UserGuideDataContent>();
  }

  [Serializable]
  public class ConfVIPPrivilege
  {
    public int VIPLevel;
    public int LevelUpRechargeNum;
    /// <summary>
    /// Most refresh counts are shorts paired with a List&lt;int&gt; of costs. The Strength, Energy,
    /// MysteryShop and SFExpress counts have no cost list beside them.
    /// </summary>
    public short ArenaChallengeRefreshCount;
    public List<int> ArenaChallengeRefreshCost = new List<int>();
    public short InstanceChallengeRefreshCount;
    public List<int> InstanceChallengeRefreshCost = new List<int>();
    public short JuxianzhuangChallengeRefreshCount;
    public List<int> JuxianzhuangChallengeRefreshCost = new List<int>();
    public short StrengthSupplementCount;
    public short EnergySupplementCount;
    /// <summary>
    /// EquipEnhanceMin and EquipEnhanceMax form a range; nothing here checks Min against Max.
    /// </summary>
    public short EquipEnhanceMin;
    public short EquipEnhanceMax;
    public short MysteryShopFreeRefreshMaxNum;
    public short MysteryShopGoldRefreshMaxNum;
    public short GuildPrayGoldRefreshMaxNum;
    public List<int> GuildPrayGoldRefreshCost = new List<int>();
    public short GuildShopRefreshMaxNum;
    public List<int> GuildShopRefreshCost = new List<int>();
    public short SFExpressGoldRefreshMaxNum;
    public short TreasureHuntGoldRefreshMaxNum;
    public List<int> TreasureHuntRefreshCost = new List<int>();
    /// <summary>
    /// VIPGiftBoxID is a short, narrower than the int ID fields of other rows.
    /// </summary>
    public short VIPGiftBoxID;
    public string Des;
  }

  [Serializable]
  public class ConfVIPRandomBoxInfo
  {
    public int ID;
  }
}

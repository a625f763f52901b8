/*
 * Serializable records for PVE instances, their levels and their level lists, each holding only
 * public fields with no behavior. Every list field starts as an empty list, so a new record never
 * exposes a null list.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
  [Serializable]
  public class ConfPveEventUnlockCondition
  {
    public int FunctionType;
    public int NeedLevel;
    public string LockInfo;
    public string EventTipInfo;
  }

  [Serializable]
  public class ConfPveInstanceInfo
  {
    public int InstanceId;
    public ushort SortId;
    public string Name;
    public string Describe;
    public string UnlockDescribe;
    public ushort UnlockLevel;
    public ushort UnlockInstanceId;
    public string Picture;
    public string LockPicture;
    public string LevelsUIBackGround;
    /// <summary>
    /// Holds plain int values; nothing here ties them to InstanceDifficultType, which
    /// ConfPveLevelListInfo uses for its Difficulty field.
    /// </summary>
    public List<int> InstanceDifficultList = new List<int>();
  } // end ConfPveInstanceInfo

  [Serializable]
  public class ConfPveLevelInfo
  {
    public int LevelId;
    public int BattleId;
    public string Name;
    public string Desc;
    public ushort MonsterLevel;
    /// <summary>
    /// Drop counts come as Min/Max pairs for normal and boss drops; nothing here enforces that a
    /// Min is not above its Max.
    /// </summary>
    public int ItemDropMin;
    public int ItemDropMax;
    public int BossItemDropMin;
    public int BossItemDropMax;
    public int Money;
    public int Exp;
    public int CardExp;
    public int LegacyPoint;
    public uint StrengthMinCost;
    public uint StrengthCost;
    public uint MaxChallengeCount;
    public bool IsEssence;
    public string Picture;
    public bool IsIgnoreServer;
    /// <summary>
    /// These entry types come from the same namespace; ItemDropList and BossItemDropList have
    /// identical fields but are distinct types.
    /// </summary>
    public List<PveLevelInfoItemDropList> ItemDropList = new List<PveLevelInfoItemDropList>();
    public List<PveLevelInfoBossItemDropList> BossItemDropList = new List<PveLevelInfoBossItemDropList>();
  } // end ConfPveLevelInfo

  [Serializable]
  public class ConfPveLevelListInfo
  {
    public int ID;
    public InstanceDifficultType Difficulty;
    public List<int> SortLevelList = new List<int>();
    public List<PveLevelListInfoReward> Reward = new List<PveLevelListInfoReward>();
  }  // end ConfPveLevelListInfo

  [Serializable]
  public class ActiveInstanceInfoSortLevelList
  {
    public int LevelId;
    public int UnlockPlayerLevel;
  }  // end ActiveInstanceInfoSortLevelList

  [Serializable]
  public class PveLevelListInfoReward
  {
    /// <summary>
    /// A ushort, so a star count stays in 0 to 65535.
    /// </summary>
    public ushort StarNum;
    public int ItemId;
  }
}  // end namespace Config

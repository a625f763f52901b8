using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
  /*  课试炼试练 */
  [Serializable]
  public sealed class ConfDaoChangActivityRefRewardInfo
  {
    public int ActivityId;
    public int BattleId;
    /// <summary>
    /// Starts as a fresh object, so a new record never has a null RewardInfo.
    /// </summary>
    public DaoChangActivityInfoRefRewardInfo RewardInfo = new DaoChangActivityInfoRefRewardInfo();
  }

#if DAOCHANG_SECOND_COPY
  [Serializable]
  public sealed class ConfDaoChangActivityInfo
  {
    public int ActivityId;
    /// <summary>
    /// sbyte holds -128 to 127, so a rank above 127 cannot be stored.
    /// </summary>
    public sbyte CardFavourRank;
    public short PlayerLevel;
    public int BattleId;
    /// <summary>
    /// Same shape as the Ref reward class, but a separate type, so the two are not assignable to
    /// each other.
    /// </summary>
    public DaoChangActivityInfoRewardInfo RewardInfo = new DaoChangActivityInfoRewardInfo();
  }
#endif

  [Serializable]
  public class DaoChangActivityInfoRewardInfo
  {
    public ItemType Type;
    public int Id;
  }

  [Serializable]
  public class DaoChangActivityInfoRefRewardInfo
  {
    public ItemType Type;
    public int Id;
  }

  [Serializable]
  public sealed class ConfDaoChangPowerfulNpcInfo
  {
    public int BattleId;
  }

#if DAOCHANG_SECOND_COPY
  [Serializable]
  public sealed class ConfDaoChangRewardDetailData
  {
    public int RewardDetailId;
    public List<DaoChangRewardDetailDataContent> Content = new List<DaoChangRewardDetailDataContent>();
  }
#endif

  [Serializable]
  public class DaoChangRewardDetailDataContent
  {
    public ItemType Type;
    public int Id;
    public uint Num;
  }
}  // end namespace Config

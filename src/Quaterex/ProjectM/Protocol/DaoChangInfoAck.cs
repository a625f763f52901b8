/*
 * Protobuf-net message with a required State integer, a set of optional integer, long and bool
 * fields, and four repeated fields: three lists of ProDaoChangPlayerRankInfo and one list of user
 * id strings. Optional scalars are left off the wire when they equal their declared zero or false
 * default. Each list is a readonly instance with no setter, so deserialization fills the existing
 * list in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="DaoChangInfoAck")]
  public class DaoChangInfoAck : IExtensible
  {
    /// <summary>
    /// Required tag 1 is written even when State is zero; TwosComplement sends it as a plain
    /// varint, in which a negative value takes ten bytes.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name="State", DataFormat=DataFormat.TwosComplement)]
    public int State
    {
      get { return _State;}
      set { _State = value;}
    }
    /// <summary>
    /// Built once and never replaced; callers edit the contents rather than assign a new list, and
    /// an empty list writes nothing.
    /// </summary>
    private readonly List<ProDaoChangPlayerRankInfo> _PlayerList = new List<ProDaoChangPlayerRankInfo>();

    /// <summary>
    /// Declared next to tag 1, yet tag 7 alone fixes its place on the wire; reading into an
    /// existing instance appends to any entries already in the list.
    /// </summary>
    [ProtoMember(7, Name="PlayerList", DataFormat = DataFormat.Default)]
    public List<ProDaoChangPlayerRankInfo> PlayerList
    {
        get { return _PlayerList; }
    }

      /// <summary>
      /// Sent as a varint; with DefaultValue 0, a start time of zero and a missing field read back
      /// the same.
      /// </summary>
      [DefaultValue((long) 0), ProtoMember(2, IsRequired = false, Name = "NextActivityStartTime", DataFormat=DataFormat.TwosComplement)]
      public long NextActivityStartTime
      {
        get { return _NextActivityStartTime; }
        set { _NextActivityStartTime = value;}
      }

      [DefaultValue(0), ProtoMember(3, IsRequired = false, Name = "NextActivityId", DataFormat=DataFormat.TwosComplement)]
      public int NextActivityId
      {
        get { return _NextActivityId; }
        set { _NextActivityId = value;}
      }
      [DefaultValue((long) 0), ProtoMember(4, IsRequired = false, Name = "CurrentActivityStartTime", DataFormat=DataFormat.TwosComplement)]
      public long CurrentActivityStartTime
      {
        get { return _CurrentActivityStartTime; }
        set { _CurrentActivityStartTime = value;}
      }
      /// <summary>
      /// Encoded as a varint 0 or 1; false equals the default, so it is omitted and reads back
      /// false.
      /// </summary>
      [DefaultValue(false), ProtoMember(5, IsRequired = false, Name = "ApplicationFinished", DataFormat=DataFormat.Default)]
      public bool ApplicationFinished
      {
        get { return _ApplicationFinished; }
        set { _ApplicationFinished = value;}
      }

      [DefaultValue(0), ProtoMember(6, IsRequired = false, Name = "CurrentActivityId", DataFormat=DataFormat.TwosComplement)]
      public int CurrentActivityId
      {
        get { return _CurrentActivityId; }
        set { _CurrentActivityId = value;}
      }
      [DefaultValue((long) 0), ProtoMember(8, IsRequired = false, Name = "SuperBuffEndTime", DataFormat=DataFormat.TwosComplement)]
      public long SuperBuffEndTime
      {
        get { return _SuperBuffEndTime; }
        set { _SuperBuffEndTime = value;}
      }

      [DefaultValue(0), ProtoMember(9, IsRequired = false, Name = "ReleaseChallengeCount", DataFormat=DataFormat.TwosComplement)]
      public int ReleaseChallengeCount
      {
        get { return _ReleaseChallengeCount; }
        set { _ReleaseChallengeCount = value;}
      }
      [DefaultValue(0), ProtoMember(10, IsRequired = false, Name = "ChallengeCountPurchaseCount", DataFormat=DataFormat.TwosComplement)]
      public int ChallengeCountPurchaseCount
      {
        get { return _ChallengeCountPurchaseCount; }
        set { _ChallengeCountPurchaseCount = value;}
      }
      [DefaultValue((long) 0), ProtoMember(11, IsRequired = false, Name = "ChallengeCountRecoverTime", DataFormat=DataFormat.TwosComplement)]
      public long ChallengeCountRecoverTime
      {
        get { return _ChallengeCountRecoverTime; }
        set { _ChallengeCountRecoverTime = value;}
      }
    /// <summary>
    /// Separate list on tag 12 with the same element type as PlayerList; GoldRankList on 13 and
    /// SilverRankList on 14 follow the same pattern.
    /// </summary>
    private readonly List<ProDaoChangPlayerRankInfo> _DiamondRankList = new List<ProDaoChangPlayerRankInfo>();

    [ProtoMember(12, Name="DiamondRankList", DataFormat = DataFormat.Default)]
    public List<ProDaoChangPlayerRankInfo> DiamondRankList
    {
        get { return _DiamondRankList; }
    }

    private readonly List<ProDaoChangPlayerRankInfo> _GoldRankList = new List<ProDaoChangPlayerRankInfo>();

    [ProtoMember(13, Name="GoldRankList", DataFormat = DataFormat.Default)]
    public List<ProDaoChangPlayerRankInfo> GoldRankList
    {
        get { return _GoldRankList; }
    }

    private readonly List<ProDaoChangPlayerRankInfo> _SilverRankList = new List<ProDaoChangPlayerRankInfo>();

    [ProtoMember(14, Name="SilverRankList", DataFormat = DataFormat.Default)]
    public List<ProDaoChangPlayerRankInfo> SilverRankList
    {
        get { return _SilverRankList; }
    }

      [DefaultValue(0), ProtoMember(15, IsRequired = false, Name = "GroupId", DataFormat=DataFormat.TwosComplement)]
      public int GroupId
      {
        get { return _GroupId; }
        set { _GroupId = value;}
      }
      [DefaultValue(0), ProtoMember(16, IsRequired = false, Name = "GradeId", DataFormat=DataFormat.TwosComplement)]
      public int GradeId
      {
        get { return _GradeId; }
        set { _GradeId = value;}
      }
      [DefaultValue(0), ProtoMember(17, IsRequired = false, Name = "TeamIndex", DataFormat=DataFormat.TwosComplement)]
      public int TeamIndex
      {
        get { return _TeamIndex; }
        set { _TeamIndex = value;}
      }
    /// <summary>
    /// Repeated string field; each entry is written as its own length-delimited element, so order
    /// is kept and duplicates stay.
    /// </summary>
    private readonly List<string> _TeamUserIdList = new List<string>();

    [ProtoMember(18, Name="TeamUserIdList", DataFormat = DataFormat.Default)]
    public List<string> TeamUserIdList
    {
        get { return _TeamUserIdList; }
    }

      /// <summary>
      /// Tag 19 is the highest in this class; a new member needs a tag not already used by 1
      /// through 19.
      /// </summary>
      [DefaultValue(0), ProtoMember(19, IsRequired = false, Name = "ChallengeCount", DataFormat=DataFormat.TwosComplement)]
      public int ChallengeCount
      {
        get { return _ChallengeCount; }
        set { _ChallengeCount = value;}
      }
    IExtension extensionObject;
    /// <summary>
    /// Explicit IExtensible hook: protobuf-net stores fields with undeclared tags here so they are
    /// written back out, and creates the store only when createIfMissing is true.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    /// <summary>
    /// Backing fields start at zero or false, matching each DefaultValue, so a new message writes
    /// only State and any non-empty lists.
    /// </summary>
    private int _State;
      private long _NextActivityStartTime;
      private int _NextActivityId;
      private long _CurrentActivityStartTime;
      private bool _ApplicationFinished;
      private int _CurrentActivityId;
      private long _SuperBuffEndTime;
      private int _ReleaseChallengeCount;
      private int _ChallengeCountPurchaseCount;
      private long _ChallengeCountRecoverTime;
      private int _GroupId;
      private int _GradeId;
      private int _TeamIndex;
      private int _ChallengeCount;
    #endregion
  }

}

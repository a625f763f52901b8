/*
 * Protobuf-net message pairing a required Result code with optional nested messages FightInfo and
 * DropInfo, a long SuperBuffEndTime, an unsigned ChallengeNumLeft, a bool flag and a repeated list
 * of ProDaoChangPlayerRankInfo. Null nested messages and zero or false scalars are left off the
 * wire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="DaoChangPVPFightResultVerifyAck")]
  public class DaoChangPVPFightResultVerifyAck : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="Result", DataFormat=DataFormat.TwosComplement)]
    public int Result
    {
      get { return _Result;}
      set { _Result = value;}
    }
      /// <summary>
      /// Nested message on tag 2; with DefaultValue null, a null FightInfo is skipped on write and
      /// stays null when the field is absent on read.
      /// </summary>
      [DefaultValue(null), ProtoMember(2, IsRequired = false, Name = "FightInfo", DataFormat = DataFormat.Default)]
      public ProPVPFightInfo FightInfo
      {
        get { return _FightInfo; }
        set { _FightInfo = value; }
      }
      [DefaultValue(null), ProtoMember(3, IsRequired = false, Name = "DropInfo", DataFormat = DataFormat.Default)]
      public ProPVPFightDropInfo DropInfo
      {
        get { return _DropInfo; }
        set { _DropInfo = value; }
      }
      [DefaultValue((long) 0), ProtoMember(4, IsRequired = false, Name = "SuperBuffEndTime", DataFormat=DataFormat.TwosComplement)]
      public long SuperBuffEndTime
      {
        get { return _SuperBuffEndTime; }
        set { _SuperBuffEndTime = value;}
      }
      /// <summary>
      /// Unsigned value sent as a varint, so it cannot go negative; zero equals the default and is
      /// not sent.
      /// </summary>
      [DefaultValue((uint) 0), ProtoMember(5, IsRequired = false, Name = "ChallengeNumLeft", DataFormat=DataFormat.TwosComplement)]
      public uint ChallengeNumLeft
      {
        get { return _ChallengeNumLeft; }
        set { _ChallengeNumLeft = value;}
      }
    /// <summary>
    /// Readonly list with no setter; deserialization appends into this instance, and an empty list
    /// sends nothing.
    /// </summary>
    private readonly List<ProDaoChangPlayerRankInfo> _PlayerList = new List<ProDaoChangPlayerRankInfo>();

    [ProtoMember(6, Name="PlayerList", DataFormat = DataFormat.Default)]
    public List<ProDaoChangPlayerRankInfo> PlayerList
    {
        get { return _PlayerList; }
    }

      /// <summary>
      /// False matches the default, so only a true SuperBuffOpen is written on tag 7.
      /// </summary>
      [DefaultValue(false), ProtoMember(7, IsRequired = false, Name = "SuperBuffOpen", DataFormat=DataFormat.Default)]
      public bool SuperBuffOpen
      {
        get { return _SuperBuffOpen; }
        set { _SuperBuffOpen = value;}
      }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private int _Result;
      private ProPVPFightInfo _FightInfo;
      private ProPVPFightDropInfo _DropInfo;
      private long _SuperBuffEndTime;
      private uint _ChallengeNumLeft;
      private bool _SuperBuffOpen;
    #endregion
  }

}

/*
 * Protobuf-net message with a required integer Result on tag 1 and a repeated list of
 * ProBattleSlotInfo entries on tag 2.
 */
using System;
using System.Collections.Generic;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildMemberObserveAck")]
  public class GuildMemberObserveAck : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="Result", DataFormat=DataFormat.TwosComplement)]
    public int Result
    {
      get { return _Result;}
      set { _Result = value;}
    }
    /// <summary>
    /// Readonly list exposed without a setter, so deserialization fills this instance in place; an
    /// empty list writes nothing to the wire.
    /// </summary>
    private readonly List<ProBattleSlotInfo> _MemberBattleTeam = new List<ProBattleSlotInfo>();

    [ProtoMember(2, Name="MemberBattleTeam", DataFormat = DataFormat.Default)]
    public List<ProBattleSlotInfo> MemberBattleTeam
    {
        get { return _MemberBattleTeam; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private int _Result;
    #endregion
  }

}

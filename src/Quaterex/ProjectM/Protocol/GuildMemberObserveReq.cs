/*
 * Protobuf-net message carrying one required string MemberUserId on tag 1, sent as
 * length-delimited UTF-8, plus an extension store that keeps fields this class does not declare.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildMemberObserveReq")]
  public class GuildMemberObserveReq : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="MemberUserId", DataFormat=DataFormat.Default)]
    public string MemberUserId
    {
      get { return _MemberUserId;}
      set { _MemberUserId = value;}
    }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private string _MemberUserId;
    #endregion
  }

}

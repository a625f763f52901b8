/*
 * Protobuf-net message with a single required string GuildName on tag 1, sent as length-delimited
 * UTF-8, and an extension store for fields it does not declare.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildCreateReq")]
  public class GuildCreateReq : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="GuildName", DataFormat=DataFormat.Default)]
    public string GuildName
    {
      get { return _GuildName;}
      set { _GuildName = value;}
    }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private string _GuildName;
    #endregion
  }

}

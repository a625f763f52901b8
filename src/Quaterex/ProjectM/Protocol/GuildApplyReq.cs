/*
 * Protobuf-net message carrying one required string GuildId on tag 1 as length-delimited UTF-8,
 * plus the extension store for undeclared fields.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildApplyReq")]
  public class GuildApplyReq : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="GuildId", DataFormat=DataFormat.Default)]
    public string GuildId
    {
      get { return _GuildId;}
      set { _GuildId = value;}
    }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private string _GuildId;
    #endregion
  }

}

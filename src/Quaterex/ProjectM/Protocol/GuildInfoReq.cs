/*
 * Protobuf-net message that declares no fields; it serializes to an empty body unless extension
 * data has been stored.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildInfoReq")]
  public class GuildInfoReq : IExtensible
  {
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    #endregion
  }

}

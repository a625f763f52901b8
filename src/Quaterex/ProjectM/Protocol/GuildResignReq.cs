/*
 * Protobuf-net message with no declared fields; its body is empty unless extension data has been
 * attached.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildResignReq")]
  public class GuildResignReq : IExtensible
  {
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    #endregion
  }

}

/*
 * Protobuf-net message with no fields of its own; its body is empty unless extension data was
 * stored through the IExtensible hook.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="DaoChangApplicationReq")]
  public class DaoChangApplicationReq : IExtensible
  {
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    #endregion
  }

}

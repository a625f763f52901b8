/*
 * Protobuf-net message that carries no fields; it serializes to an empty body unless extension
 * data has been attached through the IExtensible hook.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="DaoChangChallengeCountPurchaseReq")]
  public class DaoChangChallengeCountPurchaseReq : IExtensible
  {
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    #endregion
  }

}

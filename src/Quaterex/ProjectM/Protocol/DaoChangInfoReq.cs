using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  /// <summary>
  /// Request with no fields; the server answers with DaoChangInfoAck.
  /// </summary>
  [Serializable, ProtoContract(Name="DaoChangInfoReq")]
  public class DaoChangInfoReq : IExtensible
  {
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    #endregion
  }

}

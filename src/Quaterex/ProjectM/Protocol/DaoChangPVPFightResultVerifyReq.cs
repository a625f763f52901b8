/*
 * Protobuf-net message carrying one required string UserId on tag 1, sent as a length-delimited
 * UTF-8 value, plus an extension store that keeps wire fields this class does not declare so they
 * survive re-serialization.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="DaoChangPVPFightResultVerifyReq")]
  public class DaoChangPVPFightResultVerifyReq : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="UserId", DataFormat=DataFormat.Default)]
    public string UserId
    {
      get { return _UserId;}
      set { _UserId = value;}
    }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private string _UserId;
    #endregion
  }

}

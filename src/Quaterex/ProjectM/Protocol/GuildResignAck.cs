/*
 * Protobuf-net message carrying only a required integer Result on tag 1, plus an extension store
 * for fields this class does not declare.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildResignAck")]
  public class GuildResignAck : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="Result", DataFormat=DataFormat.TwosComplement)]
    public int Result
    {
      get { return _Result;}
      set { _Result = value;}
    }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private int _Result;
    #endregion
  }

}

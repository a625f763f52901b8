/*
 * Protobuf-net message holding a required Result code on tag 1 and an optional
 * ChallengeCountPurchaseCount on tag 2, both sent as plain varints, with unknown fields kept in
 * the extension object.
 */
using System;
using System.ComponentModel;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="DaoChangChallengeCountPurchaseAck")]
  public class DaoChangChallengeCountPurchaseAck : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="Result", DataFormat=DataFormat.TwosComplement)]
    public int Result
    {
      get { return _Result;}
      set { _Result = value;}
    }
      /// <summary>
      /// Optional tag 2 is omitted on write when the value equals its DefaultValue of 0, and a
      /// message that lacks it reads back as 0.
      /// </summary>
      [DefaultValue(0), ProtoMember(2, IsRequired = false, Name = "ChallengeCountPurchaseCount", DataFormat=DataFormat.TwosComplement)]
      public int ChallengeCountPurchaseCount
      {
        get { return _ChallengeCountPurchaseCount; }
        set { _ChallengeCountPurchaseCount = value;}
      }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private int _Result;
      private int _ChallengeCountPurchaseCount;
    #endregion
  }

}

/*
 * Protobuf-net message with a required integer Result on tag 1 and an optional ProGuildDetailInfo
 * sub-message on tag 2; undeclared wire fields are kept in the extension object.
 */
using System;
using System.ComponentModel;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildPromotionAck")]
  public class GuildPromotionAck : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="Result", DataFormat=DataFormat.TwosComplement)]
    public int Result
    {
      get { return _Result;}
      set { _Result = value;}
    }
      /// <summary>
      /// When DetailInfo is null it equals the DefaultValue and tag 2 is skipped; a reader that
      /// gets no tag 2 leaves it null.
      /// </summary>
      [DefaultValue(null), ProtoMember(2, IsRequired = false, Name = "DetailInfo", DataFormat = DataFormat.Default)]
      public ProGuildDetailInfo DetailInfo
      {
        get { return _DetailInfo; }
        set { _DetailInfo = value; }
      }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private int _Result;
      private ProGuildDetailInfo _DetailInfo;
    #endregion
  }

}

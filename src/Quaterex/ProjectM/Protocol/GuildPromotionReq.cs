/*
 * Protobuf-net message that carries a required string MemberUserId and four required bool flags on
 * tags 1 to 5, plus the extension store for undeclared fields.
 */
using System;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildPromotionReq")]
  public class GuildPromotionReq : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="MemberUserId", DataFormat=DataFormat.Default)]
    public string MemberUserId
    {
      get { return _MemberUserId;}
      set { _MemberUserId = value;}
    }
    /// <summary>
    /// Each flag is a separate required bool sent as a varint 0 or 1 even when false; the class
    /// does not stop several flags from being true at once.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name="BSetCEO", DataFormat=DataFormat.Default)]
    public bool BSetCEO
    {
      get { return _BSetCEO;}
      set { _BSetCEO = value;}
    }
    [ProtoMember(3, IsRequired = true, Name="BSetVP", DataFormat=DataFormat.Default)]
    public bool BSetVP
    {
      get { return _BSetVP;}
      set { _BSetVP = value;}
    }
    [ProtoMember(4, IsRequired = true, Name="BSetStaff", DataFormat=DataFormat.Default)]
    public bool BSetStaff
    {
      get { return _BSetStaff;}
      set { _BSetStaff = value;}
    }
    [ProtoMember(5, IsRequired = true, Name="BFire", DataFormat=DataFormat.Default)]
    public bool BFire
    {
      get { return _BFire;}
      set { _BFire = value;}
    }
    /// <summary>
    /// Explicit IExtensible hook that creates the extension store only when createIfMissing is
    /// true.
    /// </summary>
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private string _MemberUserId;
    private bool _BSetCEO;
    private bool _BSetVP;
    private bool _BSetStaff;
    private bool _BFire;
    #endregion
  }

}

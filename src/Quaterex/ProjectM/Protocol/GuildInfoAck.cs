/*
 * Protobuf-net message combining a required string GuildId on tag 1, a repeated list of
 * ProGuildBriefInfo on tag 2 and an optional ProGuildDetailInfo on tag 3, with undeclared fields
 * kept in the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildInfoAck")]
  public class GuildInfoAck : IExtensible
  {
    [ProtoMember(1, IsRequired = true, Name="GuildId", DataFormat=DataFormat.Default)]
    public string GuildId
    {
      get { return _GuildId;}
      set { _GuildId = value;}
    }
    /// <summary>
    /// Readonly list with no setter; deserialization appends entries in wire order, and an empty
    /// list sends nothing.
    /// </summary>
    private readonly List<ProGuildBriefInfo> _BriefList = new List<ProGuildBriefInfo>();

    [ProtoMember(2, Name="BriefList", DataFormat = DataFormat.Default)]
    public List<ProGuildBriefInfo> BriefList
    {
        get { return _BriefList; }
    }

      /// <summary>
      /// Null is the DefaultValue, so a null DetailInfo omits tag 3 and an absent tag 3 reads back
      /// null.
      /// </summary>
      [DefaultValue(null), ProtoMember(3, IsRequired = false, Name = "DetailInfo", DataFormat = DataFormat.Default)]
      public ProGuildDetailInfo DetailInfo
      {
        get { return _DetailInfo; }
        set { _DetailInfo = value; }
      }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    private string _GuildId;
      private ProGuildDetailInfo _DetailInfo;
    #endregion
  }

}

/*
 * Protobuf-net message whose only declared content is a repeated list of ProGuildBriefInfo entries
 * on tag 1.
 */
using System;
using System.Collections.Generic;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildSearchAck")]
  public class GuildSearchAck : IExtensible
  {
    /// <summary>
    /// Readonly and never reassigned; deserialization appends to this list, and an empty list sends
    /// nothing.
    /// </summary>
    private readonly List<ProGuildBriefInfo> _BriefList = new List<ProGuildBriefInfo>();

    [ProtoMember(1, Name="BriefList", DataFormat = DataFormat.Default)]
    public List<ProGuildBriefInfo> BriefList
    {
        get { return _BriefList; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    #endregion
  }

}

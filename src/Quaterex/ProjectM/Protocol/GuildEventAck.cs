/*
 * Protobuf-net message whose only declared content is a repeated list of ProGuildEventInfo entries
 * on tag 1.
 */
using System;
using System.Collections.Generic;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildEventAck")]
  public class GuildEventAck : IExtensible
  {
    /// <summary>
    /// Readonly and never reassigned; deserialization appends to this list, and an empty list
    /// writes nothing.
    /// </summary>
    private readonly List<ProGuildEventInfo> _EventList = new List<ProGuildEventInfo>();

    [ProtoMember(1, Name="EventList", DataFormat = DataFormat.Default)]
    public List<ProGuildEventInfo> EventList
    {
        get { return _EventList; }
    }

    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    #endregion
  }

}

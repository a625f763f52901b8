/*
 * Protobuf-net message with a single optional string StrSearch on tag 1 and an extension store for
 * undeclared fields.
 */
using System;
using System.ComponentModel;
using global::ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
  [Serializable, ProtoContract(Name="GuildSearchReq")]
  public class GuildSearchReq : IExtensible
  {
    [DefaultValue(""), ProtoMember(1, IsRequired = false, Name = "StrSearch", DataFormat = DataFormat.Default)]
    public string StrSearch
    {
        get { return _StrSearch; }
        set { _StrSearch = value; }
    }
    IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Implementation
    /// <summary>
    /// Starts as string.Empty to match DefaultValue(""), so an empty search is not written and an
    /// absent tag 1 reads back empty rather than null.
    /// </summary>
    private string _StrSearch = string.Empty;
    #endregion
  }

}

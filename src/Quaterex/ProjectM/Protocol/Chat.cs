using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// One chat message to a channel (ChatType 1: the word channel), sent under the player's name.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserChatReq")]
    public class UserChatReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ChatType", DataFormat = DataFormat.TwosComplement)]
        public int ChatType { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"UserID", DataFormat = DataFormat.Default)]
        public string UserID { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"Content", DataFormat = DataFormat.Default)]
        public string Content { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 is success; ChatLogUITask names -1 (too soon), -2 (too long), -3 (illegal),
    /// -4 (bad parameters, e.g. empty), -5 (level too low) and -6 (banned).
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserChatAck")]
    public class UserChatAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A chat message pushed to everyone in its channel, the sender too.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserChatInfoNtf")]
    public class UserChatInfoNtf : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ChatType", DataFormat = DataFormat.TwosComplement)]
        public int ChatType { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"FromUserName", DataFormat = DataFormat.Default)]
        public string FromUserName { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"Content", DataFormat = DataFormat.Default)]
        public string Content { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}

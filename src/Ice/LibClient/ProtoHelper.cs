namespace Ice.LibClient
{
    using Ice.LibClient.Protocol;
    using ProtoBuf.Meta;
    using System;
    using System.IO;

    /// <summary>
    /// One frame on the wire: [int32 length][int32 message id][protobuf body], the integers in
    /// BitConverter order as MessageBlock reads them. The length counts the whole frame, the 8 header
    /// bytes included, so it lies between 8 and ProtoConst.MAX_PACKAGE_LENGTH.
    /// </summary>
    public static class ProtoHelper
    {
        private const int HEADER_LENGTH = 8;

        /// <summary>
        /// Throws ProtoException for a message type the provider has no id for, or a frame longer
        /// than MAX_PACKAGE_LENGTH.
        /// </summary>
        public static ArraySegment<byte> EncodeMessage(object msg, IProtoProvider provider)
        {
            int id = provider.GetIdByType(msg.GetType());
            if (id == 0)
            {
                throw new ProtoException("No message id for " + msg.GetType().Name);
            }
            MemoryStream stream = new MemoryStream();
            // Room for the header, written once the body length is known.
            stream.Write(new byte[HEADER_LENGTH], 0, HEADER_LENGTH);
            RuntimeTypeModel.Default.Serialize(stream, msg);
            int length = (int)stream.Length;
            if (length > ProtoConst.MAX_PACKAGE_LENGTH)
            {
                throw new ProtoException(string.Format("{0} is {1} bytes, over MAX_PACKAGE_LENGTH", msg.GetType().Name, length));
            }
            byte[] buffer = stream.GetBuffer();
            Array.Copy(BitConverter.GetBytes(length), 0, buffer, 0, 4);
            Array.Copy(BitConverter.GetBytes(id), 0, buffer, 4, 4);
            return new ArraySegment<byte>(buffer, 0, length);
        }

        /// <summary>
        /// Takes one frame from the block. Returns null, consuming nothing, while the frame is not
        /// complete. Throws ProtoException on a length out of range, an unknown id or a body that
        /// does not parse.
        /// </summary>
        public static object DecodeMessage(MessageBlock block, IProtoProvider provider)
        {
            if (block.Length < 4)
            {
                return null;
            }
            int length = block.PeekInt32();
            if ((length < HEADER_LENGTH) || (length > ProtoConst.MAX_PACKAGE_LENGTH))
            {
                throw new ProtoException("Bad frame length " + length);
            }
            if (block.Length < length)
            {
                return null;
            }
            block.ReadInt32();
            int id = block.ReadInt32();
            MemoryStream body = block.GetStream(length - HEADER_LENGTH);
            Type type = provider.GetTypeById(id);
            if (type == null)
            {
                throw new ProtoException("Unknown message id " + id);
            }
            try
            {
                return RuntimeTypeModel.Default.Deserialize(body, Activator.CreateInstance(type), type);
            }
            catch (Exception exception)
            {
                throw new ProtoException(string.Format("Bad body of {0}: {1}", type.Name, exception.Message));
            }
        }
    }
}

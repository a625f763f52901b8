namespace Ice.LibClient
{
    using System;
    using System.Net.Sockets;

    /// <summary>
    /// Queued by Connection once the socket is connected and receiving.
    /// </summary>
    public class CCMSGConnectionReady
    {
    }

    /// <summary>
    /// Queued once when an established connection ends (peer closed, or a send or receive failed).
    /// </summary>
    public class CCMSGConnectionBreak
    {
    }

    /// <summary>
    /// Queued when the connect attempt fails.
    /// </summary>
    public class CCMSGConnectionFailure
    {
    }

    public class CCMSGConnectionSendFailure
    {
        public Exception ExceptionInfo;
    }

    public class CCMSGConnectionRecvFailure
    {
        public Exception ExceptionInfo;
    }

    /// <summary>
    /// State of one BeginReceive; the buffer holds one read of up to 0x10000 bytes.
    /// </summary>
    public class RecvStateObject
    {
        public Socket workSocket;
        public byte[] buffer = new byte[0x10000];
    }

    /// <summary>
    /// State of one BeginSend; messageSize is the frame length EndSend must report.
    /// </summary>
    public class SendStateObject
    {
        public Socket workSocket;
        public int messageSize;
    }
}

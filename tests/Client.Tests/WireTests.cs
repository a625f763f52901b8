/*
 * Tests the client's wire layer without a game server. A Connection talks to a loopback
 * TcpListener, and ProtoHelper encodes frames and decodes them from a MessageBlock buffer. The
 * tests cover a round trip followed by a disconnect, a frame split across writes, and a read that
 * fits only after Crunch drops consumed bytes. They also cover headers that are rejected.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Ice.LibClient;
using Quaterex.ProjectM.Protocol;
using Xunit;

public class WireTests
{
    private readonly ProtoProvider provider = new ProtoProvider();

    /// <summary>
    /// Polls up to 500 times, 10 ms apart, about five seconds in all, and returns null if nothing
    /// arrives. Connection hands out both received messages and connection events through
    /// GetMessage.
    /// </summary>
    private static object Poll(Connection connection)
    {
        for (int i = 0; i < 500; i++)
        {
            object message = connection.GetMessage();
            if (message != null)
            {
                return message;
            }
            Thread.Sleep(10);
        }
        return null;
    }

    [Fact]
    public void ConnectionSendsReceivesAndBreaks()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // client.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Connection connection = new Connection(this.provider);
        connection.Initialize("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using (TcpClient peer = listener.AcceptTcpClient())
        {
            // The first thing the connection reports once accepted is the ready event.
            Assert.IsType<CCMSGConnectionReady>(Poll(connection));
            connection.SendMessage(new GuildCreateReq { GuildName = "Wudang" });

            NetworkStream stream = peer.GetStream();
            stream.ReadTimeout = 5000;
            MessageBlock block = new MessageBlock(0x20000);
            byte[] buffer = new byte[0x10000];
            object request;
            // Reads are appended to the block until a whole frame decodes, since null means more
            // bytes are needed. A length of 0 afterwards shows the frame was consumed exactly.
            while ((request = ProtoHelper.DecodeMessage(block, this.provider)) == null)
            {
                block.Write(buffer, stream.Read(buffer, 0, buffer.Length));
            }
            Assert.Equal("Wudang", ((GuildCreateReq)request).GuildName);
            Assert.Equal(0, block.Length);

            // The ack carries a negative result and a nested member list, so the round trip covers
            // nested and repeated fields.
            ProGuildDetailInfo detail = new ProGuildDetailInfo { GuildId = "7", Name = "Wudang", Notice = "", Level = 2 };
            detail.MemberList.Add(new ProGuildMemberInfo { Name = "Zhang", TitleId = 3, LastOnlineTime = 1400000000L });
            ArraySegment<byte> ack = ProtoHelper.EncodeMessage(new GuildCreateAck { Result = -3, DetailInfo = detail }, this.provider);
            stream.Write(ack.Array, ack.Offset, ack.Count);
            GuildCreateAck received = Assert.IsType<GuildCreateAck>(Poll(connection));
            Assert.Equal(-3, received.Result);
            Assert.Equal(2, received.DetailInfo.Level);
            Assert.Equal(1400000000L, received.DetailInfo.MemberList.Single().LastOnlineTime);
        }
        // Disposing the peer closes its socket, which the connection reports as a break event.
        Assert.IsType<CCMSGConnectionBreak>(Poll(connection));
        listener.Stop();
    }

    [Fact]
    public void FrameSplitOverTwoWritesDecodesOnceComplete()
    {
        byte[] empty = ProtoHelper.EncodeMessage(new GuildInfoReq(), this.provider).ToArray();
        byte[] frame = ProtoHelper.EncodeMessage(new GuildSearchReq { StrSearch = "Emei" }, this.provider).ToArray();
        MessageBlock block = new MessageBlock(0x20000);
        // The block holds the whole GuildInfoReq frame plus six bytes of the next. The first
        // decodes, and the second returns null until its remaining bytes are written.
        block.Write(empty.Concat(frame.Take(6)).ToArray(), empty.Length + 6);
        Assert.IsType<GuildInfoReq>(ProtoHelper.DecodeMessage(block, this.provider));
        Assert.Null(ProtoHelper.DecodeMessage(block, this.provider));
        block.Write(frame.Skip(6).ToArray(), frame.Length - 6);
        Assert.Equal("Emei", Assert.IsType<GuildSearchReq>(ProtoHelper.DecodeMessage(block, this.provider)).StrSearch);
        Assert.Null(ProtoHelper.DecodeMessage(block, this.provider));
    }

    [Fact]
    public void AReadThatFitsOnlyOnceTheDecodedBytesAreDroppedIsKept()
    {
        // Frames of about 20000, 64000 and 50000 bytes go into a 131072-byte block. Without the
        // first Crunch, the decoded first frame would still sit at the front, and roughly 134000
        // bytes would then have to fit.
        byte[][] frames = new[] { 20000, 64000, 50000 }.Select(size => ProtoHelper.EncodeMessage(new GuildSearchReq { StrSearch = new string('a', size) }, this.provider).ToArray()).ToArray();
        MessageBlock block = new MessageBlock(0x20000);
        block.Write(frames[0], frames[0].Length);
        Assert.IsType<GuildSearchReq>(ProtoHelper.DecodeMessage(block, this.provider));
        block.Crunch();
        byte[] rest = frames[1].Concat(frames[2]).ToArray();
        block.Write(rest, 60000);
        Assert.Null(ProtoHelper.DecodeMessage(block, this.provider));
        block.Crunch();
        byte[] read = rest.Skip(60000).ToArray();
        // Write returns how many bytes it took, so equality shows the read was kept whole.
        Assert.Equal(read.Length, block.Write(read, read.Length));
        Assert.Equal(64000, Assert.IsType<GuildSearchReq>(ProtoHelper.DecodeMessage(block, this.provider)).StrSearch.Length);
        Assert.Equal(50000, Assert.IsType<GuildSearchReq>(ProtoHelper.DecodeMessage(block, this.provider)).StrSearch.Length);
    }

    [Theory]
    [InlineData(ProtoConst.MAX_PACKAGE_LENGTH + 1, 1101)]
    [InlineData(7, 1101)]
    [InlineData(8, 424242)]
    public void BadFrameThrows(int length, int id)
    {
        MessageBlock block = new MessageBlock(0x20000);
        block.Write(BitConverter.GetBytes(length).Concat(BitConverter.GetBytes(id)).ToArray(), 8);
        Assert.Throws<ProtoException>(() => ProtoHelper.DecodeMessage(block, this.provider));
    }
}

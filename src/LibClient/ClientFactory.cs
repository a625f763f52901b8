using Ice.LibClient;
using Quaterex.ProjectM.Protocol;

namespace LibClient
{
    /// <summary>
    /// The game's connection to its server, as GameClient holds it.
    /// </summary>
    public interface IClient
    {
        /// <summary>
        /// Starts connecting; the outcome reaches the handler as CCMSGConnectionReady or
        /// CCMSGConnectionFailure on a later Tick.
        /// </summary>
        bool Connect(string ip, int port);

        /// <summary>
        /// Hands every message received since the last call to the handler, on the caller's thread.
        /// </summary>
        void Tick();

        /// <summary>
        /// False when the connection is not established; the message is then not sent.
        /// </summary>
        bool SendMessage(object msg);

        void Close();
    }

    /// <summary>
    /// Receives the messages of an IClient: the server's messages and the connection's own CCMSG*.
    /// </summary>
    public interface IClientHandler
    {
        void OnMessage(object msg);
    }

    public static class ClientFactory
    {
        public static IClient CreateClient(IClientHandler handler)
        {
            return new Client(handler);
        }

        private class Client : IClient
        {
            private readonly Connection _connection = new Connection(new ProtoProvider());
            private readonly IClientHandler _handler;

            public Client(IClientHandler handler)
            {
                this._handler = handler;
            }

            public bool Connect(string ip, int port)
            {
                return this._connection.Initialize(ip, port);
            }

            public void Tick()
            {
                object msg;
                while ((msg = this._connection.GetMessage()) != null)
                {
                    this._handler.OnMessage(msg);
                }
            }

            public bool SendMessage(object msg)
            {
                if (msg == null || this._connection.State != ConnectionState.ESTABLISHED)
                {
                    return false;
                }
                this._connection.SendMessage(msg);
                return true;
            }

            public void Close()
            {
                this._connection.Close();
            }
        }
    }
}

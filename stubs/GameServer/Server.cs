// Stand-in for the game server: the listener, the sessions and the table of request handlers.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Ice.LibClient;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// Listens on 127.0.0.1 and runs each request through the handler registered for its type,
    /// one request at a time. Each area registers its handlers in its own class (see LoginHandlers).
    /// </summary>
    public class Server
    {
        public readonly ServerData Data;
        public readonly ProtoProvider Provider = new ProtoProvider();

        /// <summary>
        /// The one player; made at the first login.
        /// </summary>
        public Player Player;

        public readonly GuildHandlers Guilds;

        private readonly Dictionary<Type, Action<Session, object>> _handlers = new Dictionary<Type, Action<Session, object>>();
        private readonly List<Session> _sessions = new List<Session>();
        private TcpListener _listener;

        public Server(ServerData data)
        {
            this.Data = data;
            LoginHandlers.Register(this);
            MainSceneHandlers.Register(this);
            BookHandlers.Register(this);
            ChatHandlers.Register(this);
            PveHandlers.Register(this);
            CardsHandlers.Register(this);
            SettingsHandlers.Register(this);
            SFExpressHandlers.Register(this);
            DaoChangHandlers.Register(this);
            MallHandlers.Register(this);
            this.Guilds = GuildHandlers.Register(this);
        }

        public int Port { get; private set; }

        public void Handle<T>(Action<Session, T> handler)
        {
            this._handlers[typeof(T)] = (session, msg) => handler(session, (T)msg);
        }

        /// <summary>
        /// A request before login gets no answer.
        /// </summary>
        public void HandleAfterLogin<T>(Action<Session, T> handler)
        {
            Handle<T>((session, req) =>
            {
                if (session.Account != null)
                {
                    handler(session, req);
                }
            });
        }

        /// <summary>
        /// Port 0 takes a free one; Port tells which.
        /// </summary>
        public void Start(int port)
        {
            this._listener = new TcpListener(IPAddress.Loopback, port);
            this._listener.Start();
            this.Port = ((IPEndPoint)this._listener.LocalEndpoint).Port;
            Console.WriteLine("GameServer listening on 127.0.0.1:" + this.Port);
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            this._listener.Stop();
            lock (this._sessions)
            {
                foreach (Session session in this._sessions)
                {
                    session.Close();
                }
                this._sessions.Clear();
            }
        }

        /// <summary>
        /// A push to every logged-in session; one that has closed is skipped.
        /// </summary>
        public void SendToAll(object msg)
        {
            lock (this._sessions)
            {
                foreach (Session session in this._sessions)
                {
                    try
                    {
                        if (session.Account != null)
                        {
                            session.Send(msg);
                        }
                    }
                    catch (Exception exception)
                    {
                        // A closed session; its own loop removes it.
                        Console.WriteLine("GameServer: push not sent: " + exception.Message);
                    }
                }
            }
        }

        internal void Dispatch(Session session, object msg)
        {
            Action<Session, object> handler;
            lock (this)
            {
                if (this._handlers.TryGetValue(msg.GetType(), out handler))
                {
                    handler(session, msg);
                }
                else
                {
                    Console.WriteLine("GameServer: no handler for " + msg.GetType().Name);
                }
            }
        }

        internal void Remove(Session session)
        {
            lock (this._sessions)
            {
                this._sessions.Remove(session);
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    Session session = new Session(this, this._listener.AcceptSocket());
                    lock (this._sessions)
                    {
                        this._sessions.Add(session);
                    }
                    new Thread(session.Run) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop closed the listener.
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }

    /// <summary>
    /// One client connection: reads frames with the client's own frame code and answers through Send.
    /// </summary>
    public class Session
    {
        public readonly Server Server;

        /// <summary>
        /// The account, once logged in.
        /// </summary>
        public string Account;

        private readonly Socket _socket;

        public Session(Server server, Socket socket)
        {
            this.Server = server;
            this._socket = socket;
        }

        public void Send(object msg)
        {
            ArraySegment<byte> frame = ProtoHelper.EncodeMessage(msg, this.Server.Provider);
            lock (this._socket)
            {
                this._socket.Send(frame.Array, frame.Offset, frame.Count, SocketFlags.None);
            }
        }

        public void Close()
        {
            this._socket.Close();
        }

        internal void Run()
        {
            MessageBlock block = new MessageBlock((int)ConnectionConst.CACHE_MAX_BYTE);
            byte[] buffer = new byte[0x10000];
            try
            {
                int read;
                while ((read = this._socket.Receive(buffer)) > 0)
                {
                    if (block.Write(buffer, read) == 0)
                    {
                        throw new ProtoException("Receive cache full");
                    }
                    object msg;
                    while ((msg = ProtoHelper.DecodeMessage(block, this.Server.Provider)) != null)
                    {
                        this.Server.Dispatch(this, msg);
                    }
                    block.Crunch();
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("GameServer: session ends: " + exception.Message);
            }
            this._socket.Close();
            this.Server.Remove(this);
        }
    }
}

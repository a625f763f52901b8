// Stand-in for the game server's web side: the server list, the update files and the login agent, over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Quaterex.ProjectM.Core;

namespace GameServer
{
    /// <summary>
    /// /serverlist: ServerList.json with every server at this stand-in's address;
    /// /FileListMD5.txt, /FileList.txt and /DataRoot/...: the update (see QuaterexDownloadManager);
    /// /login and /billing: see LoginAgent.
    /// </summary>
    public class HttpService
    {
        private readonly Server _server;
        private readonly HttpListener _listener = new HttpListener();

        public HttpService(Server server)
        {
            this._server = server;
        }

        public void Start(int port)
        {
            this._listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            this._listener.Start();
            Console.WriteLine("GameServer HTTP on 127.0.0.1:" + port);
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            this._listener.Close();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = this._listener.GetContext();
                    byte[] body = LoginAgent.Answer(context.Request.Url.AbsolutePath, context.Request.QueryString) ?? GetBody(context.Request.Url.AbsolutePath);
                    context.Response.StatusCode = body == null ? 404 : 200;
                    if (body != null)
                    {
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // Stop closed the listener.
            }
        }

        private byte[] GetBody(string path)
        {
            if (path == "/serverlist")
            {
                string listPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerList.json");
                QuaterexDownloadManager.ServerListInfo list = JsonConvert.DeserializeObject<QuaterexDownloadManager.ServerListInfo>(File.ReadAllText(listPath));
                foreach (ServerListItem item in list.ServerItemList)
                {
                    item.IP = "127.0.0.1";
                    item.Port = this._server.Port;
                }
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list));
            }
            string relativePath = Uri.UnescapeDataString(path.TrimStart('/'));
            if (relativePath == "FileList.txt")
            {
                return Encoding.UTF8.GetBytes(this._server.Data.MakeFileList());
            }
            if (relativePath == "FileListMD5.txt")
            {
                return Encoding.UTF8.GetBytes(QuaterexDownloadManager.GetMD5(Encoding.UTF8.GetBytes(this._server.Data.MakeFileList())));
            }
            return this._server.Data.GetDataFiles().Contains(relativePath) ? File.ReadAllBytes(this._server.Data.GetFilePath(relativePath)) : null;
        }
    }
}

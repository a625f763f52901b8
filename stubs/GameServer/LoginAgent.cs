// Stand-in for the game's web side for the platform SDKs: the login agent and the App Store receipt check (HTTP on 127.0.0.1).
using System.Collections.Specialized;
using System.Text;

namespace GameServer
{
    public static class LoginAgent
    {
        /// <summary>
        /// /login with a provider's query (?sid=, ?userid=, ?token=, ?code=, ?userId=, ?uid=..&amp;token=..): the auth
        /// token for the game login, "user:key", whose user becomes the game account. The SDK stand-ins sign in with
        /// the account as the session, so the first value given is the user; a query with none is refused (null).
        /// /billing: the App Store receipt check, which refuses every receipt. Null for any other path.
        /// </summary>
        public static byte[] Answer(string path, NameValueCollection query)
        {
            if (path == "/billing")
            {
                return Encoding.UTF8.GetBytes("refused");
            }
            if (path == "/login")
            {
                foreach (string key in new string[] { "uid", "userid", "sid", "token", "code" })
                {
                    if (!string.IsNullOrEmpty(query[key]))
                    {
                        return Encoding.UTF8.GetBytes(query[key] + ":" + key);
                    }
                }
            }
            return null;
        }
    }
}

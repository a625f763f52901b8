namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext
    {
        /// <summary>
        /// The name of the game server the player is in, which the platforms' billing is told: the login
        /// server's.
        /// </summary>
        public string ServerDNName
        {
            get { return GameClient.instance.LoginServer == null ? null : GameClient.instance.LoginServer.ServerName; }
        }
    }
}

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// One game server of the server list, as downloaded or as the settings name it.
    /// </summary>
    public class ServerListItem
    {
        /// <summary>
        /// Only the three Opened states can be entered.
        /// </summary>
        public enum ServerListItemState
        {
            OpenedNew,
            OpenedNormal,
            OpenedFull,
            NotOpen,
            OpenForTest,
        }

        public int ServerId;
        public string IP;
        public int Port;
        public string ServerName;
        public string Announcement;
        public ServerListItemState State;
    }
}

/*
 * Turns a server item record into a read-only stack: the constructor copies id and count, and
 * neither changes afterward.
 */
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// A stack of owned items.
    /// </summary>
    public class ClientItemInfo
    {
        public ClientItemInfo(ProItemInfo proInfo)
        {
            this.ItemId = proInfo.ItemId;
            this.Count = proInfo.Count;
        }

        public int ItemId { get; private set; }

        public uint Count { get; private set; }
    }
}

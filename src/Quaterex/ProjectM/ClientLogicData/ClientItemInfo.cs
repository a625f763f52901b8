using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// A stack of owned items with its design row.
    /// </summary>
    public class ClientItemInfo
    {
        public ClientItemInfo(ProItemInfo proInfo)
        {
            this.ItemId = proInfo.ItemId;
            this.Count = proInfo.Count;
            this.ConfItemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(this.ItemId);
        }

        public int ItemId { get; private set; }

        public uint Count { get; private set; }

        public ConfItem ConfItemInfo { get; private set; }
    }
}

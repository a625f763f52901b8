using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The VIP page's data: the levels' gift boxes, and the mall's entries that sell them.
    /// </summary>
    public partial class PlayerContext
    {
        /// <summary>
        /// The mall's MallItemType.VIPSpecialGift entries; empty until asked for.
        /// </summary>
        public List<ClientMallItemInfo> VIPGiftList { get; private set; } = new List<ClientMallItemInfo>();

        /// <summary>
        /// The static box the level's gift box item (VIPGiftBoxID) opens.
        /// </summary>
        public ConfStaticBox GetVIPPrivilegeGiftBox(int vipLevel)
        {
            ClientConfigDataLoader loader = LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader;
            return loader.GetStaticBoxInfo(loader.GetItemInfo(loader.GetVIPPrivilege(vipLevel).VIPGiftBoxID).UseParam);
        }
    }
}

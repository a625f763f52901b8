using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Reform cost row; both lists start empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfKongfuReformCost
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // GameMoney
        // </summary>
        public int GameMoney;

        // <summary>
        // ItemList
        // </summary>
        public List<KongfuReformCostItemList> ItemList = new List<KongfuReformCostItemList>();

        // <summary>
        // KongfuList
        // </summary>
        public List<KongfuReformCostKongfuList> KongfuList = new List<KongfuReformCostKongfuList>();

    }
}

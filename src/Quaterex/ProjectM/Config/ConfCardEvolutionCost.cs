using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Evolution cost row; SelfCardNum is ushort, and both cost lists start empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfCardEvolutionCost
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // SelfCardNum
        // </summary>
        public ushort SelfCardNum;

        // <summary>
        // GameMoney
        // </summary>
        public int GameMoney;

        // <summary>
        // ItemList
        // </summary>
        public List<CardEvolutionCostItemList> ItemList = new List<CardEvolutionCostItemList>();

        // <summary>
        // CardList
        // </summary>
        public List<CardEvolutionCostCardList> CardList = new List<CardEvolutionCostCardList>();

    }
}

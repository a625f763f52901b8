using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Basic sell values, keyed by CardStar.
    /// </summary>
    [Serializable]
     public class ConfCardSellBasicInfo
    {
        // <summary>
        // CardStar
        // </summary>
        public int CardStar;

        // <summary>
        // BasicLegacyPoint
        // </summary>
        public int BasicLegacyPoint;

        // <summary>
        // BasicGameMoney
        // </summary>
        public int BasicGameMoney;

    }
}

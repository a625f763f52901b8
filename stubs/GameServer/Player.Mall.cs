// Stand-in for the game server: the player's mall purchases (today's and all), by mall entry.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        public readonly Dictionary<int, int> MallTodayBuyCounts = new Dictionary<int, int>();
        public readonly Dictionary<int, int> MallTotalBuyCounts = new Dictionary<int, int>();

        /// <summary>
        /// The day MallTodayBuyCounts counts; a later day starts them again.
        /// </summary>
        public DateTime MallBuyDay;
    }
}

// Stand-in for the game server: the player's state of the settings area (coupons used, SF express, dao chang).
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        public readonly HashSet<string> UsedCoupons = new HashSet<string>();
    }
}

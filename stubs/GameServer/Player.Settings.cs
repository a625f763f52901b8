// Stand-in for the game server: the player's state of the settings area (coupons used, SF express, dao chang).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        public readonly HashSet<string> UsedCoupons = new HashSet<string>();

        /// <summary>
        /// Made at the first SF express request (SFExpressHandlers.Slots).
        /// </summary>
        public SFExpressSlot[] SFExpressSlots;
        public DateTime SFExpressRefreshDay;
        public int SFExpressFreeRefreshCount;
        public int SFExpressGoldRefreshCount;

        /// <summary>
        /// The dao chang's challenges left and bought on DaoChangDay (its phase and application are
        /// in Player.MainScene).
        /// </summary>
        public DateTime DaoChangDay;
        public int DaoChangChallengeCount;
        public int DaoChangPurchaseCount;
    }
}

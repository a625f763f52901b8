/*
 * Battle context for a PvE fight, adding the battle id, a fallen-friend count, the player input
 * commands and a list of item type and int pairs for drops.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
	public class PveBattleSimCtx : BattleSimCtx
	{
		public int PveBattleId;
        public ushort FallenFriendCount = 0;
		public List<PlayerInputCmd> PlayerInputCmdList = new List<PlayerInputCmd>();
		public List<KeyValuePair<ItemType, int>> DropItemList = new List<KeyValuePair<ItemType, int>>();
	}
}

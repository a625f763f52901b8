using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The battle team screen, as far as this version holds it: its layer, the way back, and what
    /// BattleTeamChangeFormationNetTask reads of it: the formation it shows, which is the player's team.
    /// </summary>
    public class BattleTeamUITask : ReturnButtonUITask
    {
        public BattleTeamUITask()
            : base(typeof(BattleTeamUITask).Name)
        {
        }

        public void SetupForStartByNormalSelfTeam(ulong cardInstanceId)
        {
        }

        /// <summary>
        /// The team's cards and their slots, in slot order.
        /// </summary>
        public void GetBattleTeamCardIdList(out List<ulong> cardInstanceIdList, out List<uint> cardIndexList)
        {
            List<ClientCardInfo> team = GameClient.instance.playerContext.battleTeamCardList;
            cardInstanceIdList = team.ConvertAll(card => card.CardInstanceId);
            cardIndexList = team.ConvertAll(card => (uint)card.BattleTeamSlotIndex);
        }

        /// <summary>
        /// The grid of each card of GetBattleTeamCardIdList.
        /// </summary>
        public List<int> GetBattleGridList()
        {
            List<ProBattleTeamSlotInfo> slots = GameClient.instance.playerContext.battleTeamSlotInfoList;
            return GameClient.instance.playerContext.battleTeamCardList.ConvertAll(card =>
            {
                ProBattleTeamSlotInfo slot = slots.Find(s => s.SlotIndex == card.BattleTeamSlotIndex);
                return slot == null ? 0 : slot.GridIndex;
            });
        }
    }
}

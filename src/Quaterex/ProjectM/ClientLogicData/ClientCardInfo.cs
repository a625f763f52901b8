using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// A card the player owns, with its growth and its slot in the battle team.
    /// </summary>
    public class ClientCardInfo : CardInfo
    {
        public ClientCardInfo(int cardId)
            : base(cardId)
        {
        }

        public ulong CardInstanceId { get; set; }

        /// <summary>
        /// ushort, because the main scene both shows it as an int and collects it as a uint.
        /// </summary>
        public ushort EvolutionLevel { get; set; }

        public int OverFlyLevel { get; set; }

        public int BattleTeamSlotIndex { get; set; }
    }
}

// Imported by BattleEventListener; nothing in them is used.
namespace Quaterex.ProjectM.ClientLogicData.SkillDetail
{
}

namespace Quaterex.ProjectM.ClientLogicData.BufDetail
{
}

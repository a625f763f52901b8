using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Event row; the Adventrue spelling appears in both the type and its enum, so renaming it
    /// would break references to these names.
    /// </summary>
    [Serializable]
     public class ConfAdventrueEventInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // EventType
        // </summary>
        public AdventrueEventType EventType;

        // <summary>
        // RewardBufDesc
        // </summary>
        public string RewardBufDesc;

        // <summary>
        // Name
        // </summary>
        public string Name;

        // <summary>
        // Desc
        // </summary>
        public string Desc;

        // <summary>
        // Icon
        // </summary>
        public string Icon;

        // <summary>
        // BattleStandByRes
        // </summary>
        public string BattleStandByRes;

        // <summary>
        // BattleVictoryRes
        // </summary>
        public string BattleVictoryRes;

        // <summary>
        // BattleFailRes
        // </summary>
        public string BattleFailRes;

        // <summary>
        // FinalVictoryRes
        // </summary>
        public string FinalVictoryRes;

        // <summary>
        // FinalFailRes
        // </summary>
        public string FinalFailRes;

    }
}

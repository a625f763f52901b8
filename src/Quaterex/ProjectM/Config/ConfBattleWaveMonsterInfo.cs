using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// IsBoss is an int, not a bool, and the key field is named WaveMonsterInfoId.
    /// </summary>
    [Serializable]
     public class ConfBattleWaveMonsterInfo
    {
        // <summary>
        // BattleWaveMonsterInfoId
        // </summary>
        public int WaveMonsterInfoId;

        // <summary>
        // MonsterId
        // </summary>
        public int MonsterId;

        // <summary>
        // MonsterLevel
        // </summary>
        public int MonsterLevel;

        // <summary>
        // StartDelay
        // </summary>
        public int StartDelay;

        // <summary>
        // StartLine
        // </summary>
        public int StartLine;

        // <summary>
        // IsBoss
        // </summary>
        public int IsBoss;

        // <summary>
        // SpecialAIId
        // </summary>
        public int SpecialAIId;

    }
}

using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// IsBossWave is an int, not a bool. Both lists start empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfBattleWaveInfo
    {
        // <summary>
        // BattleWaveId
        // </summary>
        public int BattleWaveId;

        // <summary>
        // IsBossWave
        // </summary>
        public int IsBossWave;

        // <summary>
        // WaveMonsterIdList
        // </summary>
        public List<int> WaveMonsterIdList = new List<int>();

        // <summary>
        // SkillBallChanceList
        // </summary>
        public List<int> SkillBallChanceList = new List<int>();

    }
}

using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// WaveIdList starts empty, so a row with no waves gives an empty list, not null.
    /// </summary>
    [Serializable]
     public class ConfBattleInfo
    {
        // <summary>
        // BattleId
        // </summary>
        public int BattleId;

        // <summary>
        // BackGroundSprite
        // </summary>
        public string BackGroundSprite;

        // <summary>
        // WaveIdList
        // </summary>
        public List<int> WaveIdList = new List<int>();

    }
}

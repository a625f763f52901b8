using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Experience for one card level.
    /// </summary>
    [Serializable]
     public class ConfCardLevelInfo
    {
        // <summary>
        // CardLevel
        // </summary>
        public int CardLevel;

        // <summary>
        // Exp
        // </summary>
        public int Exp;

    }
}

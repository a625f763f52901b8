using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Gacha row keyed by Type, holding the free-draw interval and cap.
    /// </summary>
    [Serializable]
     public class ConfGachaInfo
    {
        // <summary>
        // Type
        // </summary>
        public int Type;

        // <summary>
        // Name
        // </summary>
        public string Name;

        // <summary>
        // NeedItemId
        // </summary>
        public int NeedItemId;

        // <summary>
        // NeedGold
        // </summary>
        public int NeedGold;

        // <summary>
        // FreeDrawInterval
        // </summary>
        public int FreeDrawInterval;

        // <summary>
        // FreeDrawMax
        // </summary>
        public int FreeDrawMax;

    }
}

using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Pool entry that maps ID to CardId.
    /// </summary>
    [Serializable]
     public class ConfGachaPool
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // CardId
        // </summary>
        public int CardId;

    }
}

using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Content starts as an empty list, so iterating it on a fresh row yields nothing rather than
    /// throwing.
    /// </summary>
    [Serializable]
     public class ConfAdventrueLevelInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // Name
        // </summary>
        public string Name;

        // <summary>
        // Content
        // </summary>
        public List<AdventrueLevelInfoContent> Content = new List<AdventrueLevelInfoContent>();

    }
}

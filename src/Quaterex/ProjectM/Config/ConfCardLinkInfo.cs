using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// RelatedCardList starts empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfCardLinkInfo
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
        // Desc
        // </summary>
        public string Desc;

        // <summary>
        // BuffId
        // </summary>
        public int BuffId;

        // <summary>
        // RelatedCardList
        // </summary>
        public List<int> RelatedCardList = new List<int>();

    }
}

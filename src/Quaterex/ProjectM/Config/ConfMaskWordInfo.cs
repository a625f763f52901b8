using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Row with ID and Name.
    /// </summary>
    [Serializable]
     public class ConfMaskWordInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // Name
        // </summary>
        public string Name;

    }
}

using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Row with ID and FirstName.
    /// </summary>
    [Serializable]
     public class ConfNpcRandomNameInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // FirstName
        // </summary>
        public string FirstName;

    }
}

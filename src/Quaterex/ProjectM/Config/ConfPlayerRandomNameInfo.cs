using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Name parts stored separately as FirstName, MiddleName and LastName.
    /// </summary>
    [Serializable]
     public class ConfPlayerRandomNameInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // FirstName
        // </summary>
        public string FirstName;

        // <summary>
        // MiddleName
        // </summary>
        public string MiddleName;

        // <summary>
        // LastName
        // </summary>
        public string LastName;

    }
}

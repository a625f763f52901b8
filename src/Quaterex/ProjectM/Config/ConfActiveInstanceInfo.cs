using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// SortLevelList starts as an empty list, so a new row never has a null list until a
    /// deserializer assigns one.
    /// </summary>
    [Serializable]
     public class ConfActiveInstanceInfo
    {
        // <summary>
        // InstanceId
        // </summary>
        public int InstanceId;

        // <summary>
        // Name
        // </summary>
        public string Name;

        // <summary>
        // UnlockDescription
        // </summary>
        public string UnlockDescription;

        // <summary>
        // SortLevelList
        // </summary>
        public List<ActiveInstanceInfoSortLevelList> SortLevelList = new List<ActiveInstanceInfoSortLevelList>();

    }
}

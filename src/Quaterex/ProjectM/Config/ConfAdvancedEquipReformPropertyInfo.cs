/*
 * Serializable config record whose only field, PropertyID, holds an integer key.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfAdvancedEquipReformPropertyInfo
    {
        // <summary>
        // ID
        // </summary>
        public int PropertyID;

    }
}

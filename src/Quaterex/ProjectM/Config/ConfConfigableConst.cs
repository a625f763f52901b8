using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Pairs a numeric id with its ConfigableConstId enum value and the int Value.
    /// </summary>
    [Serializable]
     public class ConfConfigableConst
    {
        // <summary>
        // ConfigableConstId
        // </summary>
        public int ConfigableConstId;

        // <summary>
        // ConfigableConstEnumValue
        // </summary>
        public ConfigableConstId ConfigableConstEnumValue;

        // <summary>
        // Value
        // </summary>
        public int Value;

    }
}

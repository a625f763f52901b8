using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Three property slots, each with an Init and a Grow value.
    /// </summary>
    [Serializable]
     public class ConfKongfuEnhanceTemplate
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // PropertiesId1
        // </summary>
        public PropertiesId PropertiesId1;

        // <summary>
        // PropertiesValueInit1
        // </summary>
        public int PropertiesValueInit1;

        // <summary>
        // PropertiesValueGrow1
        // </summary>
        public int PropertiesValueGrow1;

        // <summary>
        // PropertiesId2
        // </summary>
        public PropertiesId PropertiesId2;

        // <summary>
        // PropertiesValueInit2
        // </summary>
        public int PropertiesValueInit2;

        // <summary>
        // PropertiesValueGrow2
        // </summary>
        public int PropertiesValueGrow2;

        // <summary>
        // PropertiesId3
        // </summary>
        public PropertiesId PropertiesId3;

        // <summary>
        // PropertiesValueInit3
        // </summary>
        public int PropertiesValueInit3;

        // <summary>
        // PropertiesValueGrow3
        // </summary>
        public int PropertiesValueGrow3;

    }
}

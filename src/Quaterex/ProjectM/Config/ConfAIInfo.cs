using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// One AI row keyed by AIInfoId. The field StayColumm keeps its spelling, so serialized data
    /// must use that exact name.
    /// </summary>
    [Serializable]
     public class ConfAIInfo
    {
        // <summary>
        // ID
        // </summary>
        public int AIInfoId;

        // <summary>
        // AIType
        // </summary>
        public FightActorAIType AIType;

        // <summary>
        // Name
        // </summary>
        public string Name;

        // <summary>
        // StayColumn
        // </summary>
        public int StayColumm;

        // <summary>
        // StayTime
        // </summary>
        public int StayTime;

    }
}

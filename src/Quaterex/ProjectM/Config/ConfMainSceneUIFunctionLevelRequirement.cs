using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// FunctionType is a plain int, paired with its level requirement.
    /// </summary>
    [Serializable]
     public class ConfMainSceneUIFunctionLevelRequirement
    {
        // <summary>
        // FunctionType
        // </summary>
        public int FunctionType;

        // <summary>
        // NeedLevel
        // </summary>
        public int NeedLevel;

        // <summary>
        // LowerLevelInfo
        // </summary>
        public string LowerLevelInfo;

        // <summary>
        // FunctionName
        // </summary>
        public string FunctionName;

    }
}

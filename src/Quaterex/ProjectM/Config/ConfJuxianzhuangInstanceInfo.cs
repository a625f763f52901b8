using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Instance row with InstanceId and Name.
    /// </summary>
    [Serializable]
     public class ConfJuxianzhuangInstanceInfo
    {
        // <summary>
        // InstanceId
        // </summary>
        public int InstanceId;

        // <summary>
        // Name
        // </summary>
        public string Name;

    }
}

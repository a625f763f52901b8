using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Common animation row linked by CommonAnimationId.
    /// </summary>
    [Serializable]
     public class ConfCommonAnimationInfo
    {
        // <summary>
        // CommonAnimationId
        // </summary>
        public int CommonAnimationId;

        // <summary>
        // CommonAnimationName
        // </summary>
        public string CommonAnimationName;

        // <summary>
        // AnimationRes
        // </summary>
        public string AnimationRes;

    }
}

using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Avatar row; the collision radii are ints, so any fractional scaling happens wherever they
    /// are used.
    /// </summary>
    [Serializable]
     public class ConfAvatarInfo
    {
        // <summary>
        // AvatarInfoId
        // </summary>
        public int AvatarInfoId;

        // <summary>
        // AvatarName
        // </summary>
        public string AvatarName;

        // <summary>
        // BodyModelRes
        // </summary>
        public string BodyModelRes;

        // <summary>
        // CollisionRadius
        // </summary>
        public int CollisionRadius;

        // <summary>
        // CommonAnimationId
        // </summary>
        public int CommonAnimationId;

        // <summary>
        // AnimationRes
        // </summary>
        public string AnimationRes;

        // <summary>
        // AnimationName
        // </summary>
        public string AnimationName;

        // <summary>
        // LeftWeaponRes
        // </summary>
        public string LeftWeaponRes;

        // <summary>
        // RightWeaponRes
        // </summary>
        public string RightWeaponRes;

        // <summary>
        // SelectedCollisionRadius
        // </summary>
        public int SelectedCollisionRadius;

    }
}

using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// The field name CollisionRadius differs from its summary spelling.
    /// </summary>
    [Serializable]
     public class ConfFlyObjectInfo
    {
        // <summary>
        // FlyObjectId
        // </summary>
        public int FlyObjectId;

        // <summary>
        // FlyObjectResource
        // </summary>
        public string FlyObjectResource;

        // <summary>
        // Speed
        // </summary>
        public int Speed;

        // <summary>
        // CollisionRadiu
        // </summary>
        public int CollisionRadius;

    }
}

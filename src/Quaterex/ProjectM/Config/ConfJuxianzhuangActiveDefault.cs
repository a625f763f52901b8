/*
 * Serializable config record holding only an integer ActiveId, with no methods.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfJuxianzhuangActiveDefault
    {
        // <summary>
        // ActiveId
        // </summary>
        public int ActiveId;

    }
}

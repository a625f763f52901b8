/*
 * Serializable config record holding only an integer ActiveId, with no methods.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfConsumeActiveInfo
    {
        // <summary>
        // ActiveId
        // </summary>
        public int ActiveId;

    }
}

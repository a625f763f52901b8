/*
 * Serializable config record holding only an integer CountLeft, with no methods.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfDaoChangSuperBuffInfo
    {
        // <summary>
        // CountLeft
        // </summary>
        public int CountLeft;

    }
}

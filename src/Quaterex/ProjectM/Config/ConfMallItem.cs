/*
 * Serializable config record holding only an integer ID, with no methods.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfMallItem
    {
        // <summary>
        // Id
        // </summary>
        public int ID;

    }
}

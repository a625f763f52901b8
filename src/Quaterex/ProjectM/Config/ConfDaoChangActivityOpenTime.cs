/*
 * Serializable config record holding only an integer ReamId, with no methods.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfDaoChangActivityOpenTime
    {
        // <summary>
        // ReamId
        // </summary>
        public int ReamId;

    }
}

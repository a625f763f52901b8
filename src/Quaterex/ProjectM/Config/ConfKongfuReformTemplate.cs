/*
 * Serializable config record pairing an integer ID with an ordered list of reform cost IDs,
 * initialised to an empty list.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfKongfuReformTemplate
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // ReformCostIdList
        // </summary>
        public List<int> ReformCostIdList = new List<int>();

    }
}

/*
 * Serializable config record pairing an integer ID with an ordered list of evolution cost IDs,
 * initialised to an empty list rather than null.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfCardEvolutionTemplate
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // EvolutionCostIdList
        // </summary>
        public List<int> EvolutionCostIdList = new List<int>();

    }
}

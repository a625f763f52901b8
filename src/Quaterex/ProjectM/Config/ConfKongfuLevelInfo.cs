/*
 * Serializable config record keyed by Level, with an ExpList of unsigned integers initialised
 * empty.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfKongfuLevelInfo
    {
        // <summary>
        // Level
        // </summary>
        public int Level;

        // <summary>
        // ExpList
        // </summary>
        public List<uint> ExpList = new List<uint>();

    }
}

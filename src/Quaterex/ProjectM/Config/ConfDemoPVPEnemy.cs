/*
 * Serializable config record pairing an integer ID with a list of short card values, initially
 * empty.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfDemoPVPEnemy
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // CardList
        // </summary>
        public List<short> CardList = new List<short>();

    }
}

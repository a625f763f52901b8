/*
 * Serializable config record keyed by Level, holding a GameMoney list of integers that starts
 * empty.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfEquipEnhanceCost
    {
        // <summary>
        // Level
        // </summary>
        public int Level;

        // <summary>
        // GameMoney
        // </summary>
        public List<int> GameMoney = new List<int>();

    }
}

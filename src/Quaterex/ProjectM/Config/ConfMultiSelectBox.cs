/*
 * Serializable config record pairing an integer ID with a Content list of MultiSelectBoxContent
 * entries, initialised to an empty list.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfMultiSelectBox
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // Content
        // </summary>
        public List<MultiSelectBoxContent> Content = new List<MultiSelectBoxContent>();

    }
}

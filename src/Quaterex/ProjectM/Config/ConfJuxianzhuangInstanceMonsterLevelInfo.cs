/*
 * Serializable config record holding only an integer PlayerLevel field, with no methods.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfJuxianzhuangInstanceMonsterLevelInfo
    {
        // <summary>
        // PlayerLevel
        // </summary>
        public int PlayerLevel;

    }
}

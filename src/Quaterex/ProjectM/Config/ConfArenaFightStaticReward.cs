/*
 * Serializable config record carrying a single integer Level field and nothing else.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfArenaFightStaticReward
    {
        // <summary>
        // 等级
        // </summary>
        public int Level;

    }
}

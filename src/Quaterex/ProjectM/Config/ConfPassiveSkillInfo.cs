using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// BufIdList starts empty rather than null, and FightPowerMulti is an int.
    /// </summary>
    [Serializable]
     public class ConfPassiveSkillInfo
    {
        // <summary>
        // ID
        // </summary>
        public int PassiveSkillId;

        // <summary>
        // Name
        // </summary>
        public string SkillName;

        // <summary>
        // SkillDesc
        // </summary>
        public string SkillDesc;

        // <summary>
        // BufIdList
        // </summary>
        public List<int> BufIdList = new List<int>();

        // <summary>
        // SkillLockIcon
        // </summary>
        public string SkillLockIcon;

        // <summary>
        // SkillUnlockIcon
        // </summary>
        public string SkillUnlockIcon;

        // <summary>
        // FightPowerMulti
        // </summary>
        public int FightPowerMulti;

    }
}

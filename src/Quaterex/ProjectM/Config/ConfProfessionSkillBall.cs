using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Maps a profession type to a skill ball prefab path; the summaries are in Chinese.
    /// </summary>
    [Serializable]
     public class ConfProfessionSkillBall
    {
        // <summary>
        // 职业
        // </summary>
        public int ProfessionType;

        // <summary>
        // 技能球表现预制体路径
        // </summary>
        public string SkillBallPath;

    }
}

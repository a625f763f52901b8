using Quaterex.ProjectM.Config;

/// <summary>
/// Names the client makes up from game values: preference keys and sprite names.
/// </summary>
public static class ClientDefine
{
    /// <summary>
    /// The PlayerPrefs key that marks a level's story of that trigger (and wave) as seen.
    /// </summary>
    public static string GetStoryBoardPlayerPrefKey(int levelId, string triggerType, int waveIndex)
    {
        return string.Format("StoryBoard_{0}_{1}_{2}", levelId, triggerType, waveIndex);
    }

    /// <summary>
    /// The skill ball sprite of a profession's colour.
    /// </summary>
    public static string GetSkillIconWithProfessionType(ProfessionType professionType)
    {
        return "SkillBall_" + professionType;
    }
}

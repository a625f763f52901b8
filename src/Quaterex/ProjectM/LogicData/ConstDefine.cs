namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// Fixed values the logic shares: the "no id" value of buf and AI ids, and the team's fighting slots.
    /// </summary>
    public static class ConstDefine
    {
        public const int BufIdInvalid = 0;

        public const int AiInfoIdInvalid = 0;

        public const int BattleTeamFightingCount = 5;
    }
}

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The battle team screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class BattleTeamUITask : ReturnButtonUITask
    {
        public BattleTeamUITask()
            : base(typeof(BattleTeamUITask).Name)
        {
        }

        public void SetupForStartByNormalSelfTeam(ulong cardInstanceId)
        {
        }
    }
}

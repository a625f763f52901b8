namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The daily bonus box's reward popup, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class DailyTaskBonusBoxRewardUITask : ReturnButtonUITask
    {
        public DailyTaskBonusBoxRewardUITask()
            : base(typeof(DailyTaskBonusBoxRewardUITask).Name)
        {
        }

        public void SetupForStart(int boxIndex, byte boxState)
        {
        }
    }
}

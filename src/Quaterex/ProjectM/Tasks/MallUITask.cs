namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The mall (its gacha page, "GambleCharacter"), as far as this version holds it: its layer and the way back.
    /// </summary>
    public class MallUITask : ReturnButtonUITask
    {
        public MallUITask()
            : base(typeof(MallUITask).Name)
        {
        }

        public void SetupForStart(string mode)
        {
        }
    }
}

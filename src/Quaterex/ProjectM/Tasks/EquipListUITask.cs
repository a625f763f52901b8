namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The equipment list, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class EquipListUITask : ReturnButtonUITask
    {
        public EquipListUITask()
            : base(typeof(EquipListUITask).Name)
        {
        }

        public void SetupForStart(string mode)
        {
        }
    }
}

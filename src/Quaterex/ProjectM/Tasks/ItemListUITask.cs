namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The bag, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class ItemListUITask : ReturnButtonUITask
    {
        public ItemListUITask()
            : base(typeof(ItemListUITask).Name)
        {
        }

        public void SetupForStart(bool fromMainScene)
        {
        }
    }
}

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The card list, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class CardListUITask : ReturnButtonUITask
    {
        public CardListUITask()
            : base(typeof(CardListUITask).Name)
        {
        }

        public void SetupForStart(string mode)
        {
        }
    }
}

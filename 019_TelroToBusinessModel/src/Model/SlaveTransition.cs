namespace TelroTo.Business.Model
{
    /// <summary>
    /// A slave and its progress through an update started from the master.
    /// </summary>
    public class SlaveTransition
    {
        public string Name { get; set; }

        public SlaveTransitionState TransitionState { get; set; }
    }
}

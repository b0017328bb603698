namespace TelroTo.Web.Model.Web.Slaves
{
    /// <summary>
    /// A named slave together with its transition state.
    /// </summary>
    public class SlaveTransition
    {
        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The transition state.
        /// </summary>
        public SlaveTransitionState TransitionState { get; set; }
    }
}

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master tells the slave its enrollment state.
    /// </summary>
    public class EnrollmentStateMessage : Message
    {
        public SlaveEnrollmentState EnrollmentState { get; set; }
    }
}

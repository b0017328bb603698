namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// Where the log is kept and for how many days.
    /// </summary>
    public class LogConfiguration
    {
        public string Path { get; set; }

        public int RetentionDays { get; set; }
    }
}

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master sends its configuration.
    /// </summary>
    public class SetConfigurationMessage : Message
    {
        public MasterConfiguration MasterConfiguration { get; set; }
    }
}

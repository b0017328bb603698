namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// An update the master asks the slave to handle.
    /// </summary>
    public abstract class Update
    {
        public string ClassName { get; set; }

        public int Id { get; set; }
    }
}

namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// How the GUS was initialized, with the address of its main GUS.
    /// </summary>
    public class GusInitialization
    {
        public string MainGusAddress { get; set; }

        public GusInitializationType GusInitializationType { get; set; }
    }
}

namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// Windows, with its release and edition.
    /// </summary>
    public class Windows : MicrosoftProduct
    {
        public string ReleaseId { get; set; }

        public string Bitness { get; set; }

        public string InstallationType { get; set; }

        public string EditionId { get; set; }
    }
}

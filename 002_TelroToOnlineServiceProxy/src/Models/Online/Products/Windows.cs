namespace TelroTo.OnlineServiceProxy.Models.Online.Products
{
    /// <summary>
    /// Description of the installed Windows system.
    /// </summary>
    public class Windows : MicrosoftProduct
    {
        /// <summary>
        /// Hides no base member, since the online Product has no Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     (i.e. 1909)
        /// </summary>
        public string ReleaseId { get; set; }

        /// <summary>
        ///     (i.e. 64-bit)
        /// </summary>
        public string Bitness { get; set; }

        /// <summary>
        ///     (i.e. Client)
        /// </summary>
        public string InstallationType { get; set; }

        /// <summary>
        ///     (i.e. Professional)
        /// </summary>
        public string EditionId { get; set; }
    }
}

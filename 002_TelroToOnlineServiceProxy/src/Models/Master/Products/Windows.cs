using TelroTo.OnlineServiceProxy.Models.Online.Products;

namespace TelroTo.OnlineServiceProxy.Models.Master.Products
{
    public class Windows : MicrosoftProduct
    {
        /// <summary>
        /// Hides Product.Name, so code that reads it through the base type gets the base value.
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

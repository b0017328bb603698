/*
 * Windows product model holding its name, release id and bitness as strings.
 */
namespace TelroTo.OnlineServiceProxy.Models.Products
{
    public class Windows : MicrosoftProduct
    {
        public string Name { get; set; }
        public string ReleaseId { get; set; }
        public string Bitness { get; set; }
    }
}

/*
 * Product carrying only a free-text Name beyond the base Type and Version.
 */
namespace TelroTo.OnlineServiceProxy.Models.Products
{
    public class UnknownProduct : Product
    {
        public string Name { get; set; }
    }
}

/*
 * Online generic product, adding nothing to the Product base.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Products
{
    public class GenericProduct : Product
    {
        
    }
}

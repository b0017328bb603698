/*
 * Master-side base class for Lantedor products, adding no members.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Products;

namespace TelroTo.OnlineServiceProxy.Models.Master.Products
{
    public class LantedorProduct : Product
    {
    }
}

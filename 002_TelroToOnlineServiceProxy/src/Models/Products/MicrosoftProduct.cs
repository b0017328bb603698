/*
 * Adds no members to Product; the subclass alone tells the kinds apart.
 */
using TelroTo.OnlineServiceProxy.Attributes;

namespace TelroTo.OnlineServiceProxy.Models.Products
{
    public class MicrosoftProduct : Product
    {  
    }
}

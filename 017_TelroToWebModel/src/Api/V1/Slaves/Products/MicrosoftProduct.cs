/*
 * Product subclass without a ProductType attribute, so never matched directly; Windows extends it.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.Products
{
    public class MicrosoftProduct : Product
    {
    }
}

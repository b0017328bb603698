/*
 * Product subclass with no id attribute; Windows extends it.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Products
{
    public class MicrosoftProduct : Product
    {
    }
}

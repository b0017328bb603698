/*
 * Marks the product class the converter uses when no listed id matches.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Products.Attributes
{
    public class DefaultProductIdAttribute : ProductIdAttribute
    {

    }
}

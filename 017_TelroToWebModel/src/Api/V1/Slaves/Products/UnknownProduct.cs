using TelroTo.Web.Model.Api.V1.Slaves.Products.Attributes;


namespace TelroTo.Web.Model.Api.V1.Slaves.Products
{
    /// <summary>
    /// Describe an unkown product, but with creation support.
    /// </summary>
    [ProductType(Types = new[] {
        ProductType.None
    })]
    public class UnknownProduct : Product
    {
    }
}

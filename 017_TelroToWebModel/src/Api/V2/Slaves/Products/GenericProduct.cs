/*
 * Product class the converter falls back to when no ProductIdAttribute lists the incoming id.
 */
using TelroTo.Web.Model.Api.V2.Slaves.Products.Attributes;

namespace TelroTo.Web.Model.Api.V2.Slaves.Products
{
    [DefaultProductId]
    public class GenericProduct : Product
    {
        public bool HiddenFromUI { get; set; }
    }
}

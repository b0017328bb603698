/*
 * Security Center modes: None, Standard or Compact.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.Products
{
    public enum SecurityCenterMode
    {
        None,
        Standard,
        Compact
    }
}

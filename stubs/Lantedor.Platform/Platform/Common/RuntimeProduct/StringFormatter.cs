// Stand-in for the host's Lantedor.Platform.Common.RuntimeProduct.StringFormatter; the host is not shipped.
namespace Lantedor.Platform.Common.RuntimeProduct
{
    public static class StringFormatter
    {
        /// <summary>
        /// The value as the comma-separated list a query takes; this stand-in gives it as typed.
        /// </summary>
        public static string ConvertToCommaSeparatedValues(string value) => value;
    }
}

// Stand-in for the host's Lantedor.Synergis.Common.Config.Define.Product; the host is not shipped.
namespace Lantedor.Synergis.Common.Config.Define
{
    public static partial class Product
    {
        /// <summary>
        /// The product's folder under the local application data.
        /// </summary>
        public static string LocalApplicationData { get; set; }
    }
}

using TelroTo.OnlineServiceProxy.Models.Online.Products;

namespace TelroTo.OnlineServiceProxy.Models.Master.Products
{
    /// <summary>
    /// HiddenFromUI is true when the product should not be shown.
    /// </summary>
    public class GenericProduct : Product
    {
        /// <summary>Should the product be displayed in the UI</summary>
        public bool HiddenFromUI { get; set; }
    }
}

/*
 * Pairs a product type with the update configuration type applied to it.
 */
using TelroTo.Common;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class ProductConfiguration
    {
        public GpackItemType ProductType { get; set; }

        public UpdateConfigurationType ConfigurationType { get; set; }
    }
}

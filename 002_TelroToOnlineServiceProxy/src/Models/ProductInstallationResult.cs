/*
 * Groups the installation states of several products with a download only flag and a timestamp
 * kept as a string.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class ProductInstallationResult
    {
        public bool IsDownloadOnly { get; set; }
        public List<ProductInstallationState> ProductInstallationStates { get; set; }      

        public string Timestamp { get; set; }
    }
}

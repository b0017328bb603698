using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.OnlineServiceProxy.Models
{   
    /// <summary>
    /// The GUS return this model to report the latest installation result on the UI.
    /// </summary>
    public class ProductInstallationResults
    {
        private List<ProductInstallationResult> _productInstallationResults;
        public List<ProductInstallationResult> ProductInstallationResultsList 
        {
            // The getter never returns null; it creates an empty list on first read, even after
            // null is assigned.
            get { return _productInstallationResults ?? (_productInstallationResults = new List<ProductInstallationResult>());}
            set { _productInstallationResults = value; }
        }
    }
}

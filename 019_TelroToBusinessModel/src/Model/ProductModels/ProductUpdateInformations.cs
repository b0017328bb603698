/*
 * Lists product update entries with a flag telling whether they should be installed.
 */
using System.Collections.Generic;
using TelroTo.Business.Model;

namespace TelroTo.Business.Model.ProductModels
{
    public class ProductUpdateInformations
    {
        public bool Install { get; set; }
        public List<ProductUpdateInformation> ProductUpdateInformation { get; set; }
    }
}

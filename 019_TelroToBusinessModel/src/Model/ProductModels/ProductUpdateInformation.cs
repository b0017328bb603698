/*
 * Identifies a product update by id and type, with extra details kept as string key value pairs.
 */
using TelroTo.Common;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.ProductModels
{
    public class ProductUpdateInformation
    {
        public int Id { get; set; }
        public GpackItemType Type { get; set; }
        public Dictionary<string, string> AdditionnalInformation { get; set; }
    }
}

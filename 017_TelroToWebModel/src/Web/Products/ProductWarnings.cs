/*
 * Groups warning texts under one product type; Warnings starts null.
 */
using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Products
{
    public class ProductWarnings
    {
        public GpackItemType ProductType { get; set; }
        public List<string> Warnings { get; set; }
    }
}

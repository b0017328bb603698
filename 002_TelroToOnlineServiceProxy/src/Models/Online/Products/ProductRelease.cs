/*
 * A product id paired with a release's version and name.
 */
using System;
using Newtonsoft.Json;

namespace TelroTo.OnlineServiceProxy.Models.Online.Products
{
    public class ProductRelease
    {
        public Guid ProductId { get; set; }

        public string Version { get; set; }

        public string Name { get; set; }
    }
}

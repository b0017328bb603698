/*
 * Online product models. Product holds only an id and a version. ProductBlueprint stands apart
 * from Product and pairs an id and name with a matching regex and a UI-visibility flag.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Products
{
    public class ProductBlueprint
    {
        public Guid Id { get; set; }

        public string Regex { get; set; }

        public string Name { get; set; }
        
        public bool HiddenFromUI { get; set; }
    }

    public class MicrosoftProduct : Product
    {
    }

    public abstract class Product
    {
        public Guid Id { get; set; }

        public string Version { get; set; }
    }
}

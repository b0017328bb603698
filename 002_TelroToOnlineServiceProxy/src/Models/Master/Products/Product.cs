/*
 * Abstract master product holding an id, a name and a version string.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Master.Products
{
    public abstract class Product
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }
    }
}

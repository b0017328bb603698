using System;

namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// A product installed on a machine.
    /// </summary>
    public abstract class Product
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Version Version { get; set; }

        /// <summary>
        /// Whether this product has the given id.
        /// </summary>
        public bool IdEquals(Guid id)
        {
            return Id == id;
        }
    }
}

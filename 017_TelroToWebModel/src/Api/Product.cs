using System;

namespace TelroTo.Web.Model.Api
{
    public class Product
    {
        /// <summary>
        /// The product locally installed product identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The product local product name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The version of the product locally installed. This value is in a correct format to be parsed to a System.Version type.
        /// </summary>
        public string Version { get; set; }
    }
}

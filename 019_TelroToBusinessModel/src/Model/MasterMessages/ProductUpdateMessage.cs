using System.Collections.Generic;

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master asks the slave to download or install the updates of its products.
    /// </summary>
    public abstract class ProductUpdateMessage : Message
    {
        public string GusId { get; set; }

        public List<ProductUpdate> ProductUpdates { get; set; }

        public bool IncludeMandatoryUpdates { get; set; }

        public bool IncludeDependencies { get; set; }

        public bool IncludePrerequisites { get; set; }
    }
}

/*
 * Abstract base for the download and install messages, holding a GusId, the ProductUpdate list (no
 * constructor initializes it, so it starts null) and three option flags.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.SignalRProxy.Models
{
    public abstract class ProductUpdateMessage : Message
    {
        protected ProductUpdateMessage()
        {
        }

        public String GusId { get; set; }

        public List<ProductUpdate> ProductUpdates { get; set; }

        #region Options

        public bool IncludeMandatoryUpdates { get; set; }

        public bool IncludeDependencies { get; set; }

        public bool IncludePrerequisites { get; set; }

        #endregion
    }
}

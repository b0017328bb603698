using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    /// <summary>
    /// A product of this machine, for the legacy product list.
    /// </summary>
    public class LocalProductsAndUpdatesResult
    {
        public int Id { get; set; }

        public Guid ProductId { get; set; }

        public string ProductName { get; set; }

        public GpackItemType ProductType { get; set; }

        public Version InstalledVersion { get; set; }

        public string FriendlyVersionName { get; set; }

        public IEnumerable<string> ProductNotes { get; set; }
    }
}

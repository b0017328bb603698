using System;
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    /// <summary>
    /// A product and the update version selected for it.
    /// </summary>
    public class ProductSelectedUpdate
    {
        public int Id { get; set; }

        public GpackItemType ProductType { get; set; }

        public Version Version { get; set; }

        public string FriendlyVersion { get; set; }

        public bool IsUpdateChecked { get; set; }
    }
}

using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// Security Center, with its installed features; a server has a ServerId.
    /// </summary>
    public class SecurityCenter : LantedorProduct
    {
        public IEnumerable<string> InstalledFeatures { get; set; }

        public SecurityCenterMode Mode { get; set; }

        public Guid? ServerId { get; set; }
    }
}

using System;
using System.Resources;
using TelroTo.OnlineServiceProxy.Models;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Used for cross service communication. Please update contract protocol if necessary.
    /// </summary>
    public class InstalledProduct
    {
        /// <summary>
        /// Name and version of a product already installed on the machine.
        /// </summary>
        public string Name { get; set; }
        public Version Version { get; set; }
    }
}

/*
 * Describes one product's installation for display: name, friendly version, new version and
 * product type, with the installation state, result state and result details held as plain strings
 * rather than enums.
 */
using TelroTo.Common;
using TelroTo.OnlineServiceProxy.Helpers;
using System;
using System.Resources;
using System.Xml.Serialization;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// The Gus display product installation information. (Display names and URLs).
    /// </summary>
    public class ProductInstallationState
    {
        public string FriendlyVersion { get; set; }
        public string InstallationState { get; set; }
        public string Name { get; set; }
        public Version NewVersion { get; set; }
        public GpackItemType ProductType { get; set; }
        public string ResultDetails { get; set; }
        public string ResultState { get; set; }
    }
}

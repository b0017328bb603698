/*
 * Serializable holder of three strings carrying product view data and a version.
 */
using System;

namespace TelroTo.WebApi.Models
{
    [Serializable]
    public class ProductViewModel
    {
        public string ServersWorkstations { get; set; }

        public string LocalProducts { get; set; }

        public string Version { get; set; }
    }
}

/*
 * Serializable holder for a single version string, null until set.
 */
using System;

namespace TelroTo.WebApi.Models
{
    [Serializable]
    public class VersionViewModel
    {
        public string Version { get; set; }
    }
}

/*
 * Serializable holder for a not-found error text and a version string.
 */
using System;

namespace TelroTo.WebApi.Models
{
    [Serializable]
    public class ErrorNotFoundViewModel
    {
        public string ErrorNotFound { get; set; }

        public string Version { get; set; }
    }
}

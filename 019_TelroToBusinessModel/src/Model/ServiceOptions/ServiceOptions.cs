/*
 * Base of the per-service options: base and proxy addresses, language, extra headers, an optional
 * timeout and a web proxy; subclasses add GUS ids or certificates.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Where a service is reached and how.
    /// </summary>
    public class ServiceOptions
    {
        public Uri BaseAddress { get; set; }

        public Uri ProxyBaseAddress { get; set; }

        public string LanguageCode { get; set; }

        public IDictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Null means no timeout is set here.
        /// </summary>
        public TimeSpan? Timeout { get; set; }

        public WebProxy WebProxy { get; set; }
    }
}

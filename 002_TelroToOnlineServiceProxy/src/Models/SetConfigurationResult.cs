/*
 * Reports errors keyed by number for one identifier, which is stored upper-cased, with null turned
 * into an empty string.
 */
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class SetConfigurationResult
    {
        private string _identifier;
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = (value == null) ? string.Empty : value.ToUpper(); }
        }
        public Dictionary<int, string> Errors { get;set; }
    }
}

/*
 * Holds a master GUS identifier, stored upper-cased with null turned into an empty string, and its
 * unique identifier.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class MasterGus
    {
        private string _identifier;
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = (value == null) ? string.Empty : value.ToUpper(); }
        }

        public string UniqueIdentifier { get; set; }
    }
}

using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// Wraps the local products of one machine, keyed by an identifier that is stored upper-cased.
    /// </summary>
    public class LocalProductsAndUpdatesResults
    {
        private string _identifier;

        /// <summary>
        /// Identifier .
        /// </summary>
        public string Identifier
        {
            // The getter returns null until a value has been assigned, because the setter is the
            // only place where null becomes empty.
            get => _identifier;
            // Assigning null stores an empty string, and any other value is upper-cased, so "ab12"
            // reads back as "AB12". Compare identifiers after this normalisation.
            set => _identifier = value?.ToUpper() ?? string.Empty;
        }

        /// <summary>
        /// List containing all the local products and their updates.
        /// </summary>
        public List<LocalProductsAndUpdatesResult> LocalProductsAndUpdates { get; set; } = new List<LocalProductsAndUpdatesResult>();
    }
}

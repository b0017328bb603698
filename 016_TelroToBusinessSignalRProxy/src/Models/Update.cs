using TelroTo.Business.SignalRProxy.JsonConverters;
using Newtonsoft.Json;

namespace TelroTo.Business.SignalRProxy.Models
{
    /// <summary>
    /// ClassName must equal a subclass name, any case, for UpdateConverter to pick it.
    /// </summary>
    [JsonConverter(typeof(UpdateConverter))]
    public abstract class Update
    {
        /// <summary>
        /// Gets or sets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }
    }
}

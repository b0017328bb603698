using System.Xml.Serialization;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Online health service code: GpackItem.cs
    /// </summary>
    public class GpackItem
    {
        /// <summary>
        /// Url to download the GPack
        /// </summary>
        [XmlElement("DownloadUrl")]
        public string DownloadUrl { get; set; }

        /// <summary>
        /// Regex of the GPack to download
        /// </summary>
        public virtual string GpackNameRegex { get; set; }

        /// <summary>
        /// Id (sku) of the GPack to be downloaded.
        /// </summary>
        [XmlElement("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Name of the GPack, used for UI.
        /// </summary>
        public string Name { get; set; }
    }
}

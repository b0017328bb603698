// Stand-in for the host's Lantedor.Platform.Windows.Controls.Maps.EsriLicense; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// The Esri licence of the client.
    /// </summary>
    public class EsriLicense
    {
        public string License { get; set; }

        public string ClientId { get; set; }

        public string LicenseCode { get; set; }

        public string LicenseParameters { get; set; }
    }
}

// Stand-in for the host's Lantedor.Platform.Windows.Controls.Maps.EsriLicense; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// The Esri licence of the client.
    /// </summary>
    public partial class EsriLicense
    {
    }
}

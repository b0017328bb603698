// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOLprUnit; the host is not shipped.
using System.Security;
using Lantedor.LicensePlateManagement.Common.Net.Connectivity;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// A license plate reader unit.
    /// </summary>
    public interface IBOLprUnit : IBOUnit
    {
        ConnectionInfo ConnectionInfo { get; set; }

        string Username { get; }

        SecureString Password { get; }

        string PhysicalAddress { get; }

        string FirmwareVersion { get; }

        string Manufacturer { get; }

        string Model { get; }

        void BeginEdit();

        void EndEdit();
    }
}

/*
 * Passes an XML payload to the unit, tagged with an ImportDESFireMessageType naming its kind.
 */
using System.Threading.Tasks;
using System.Xml.Linq;
using Lantedor.AccessControl.Common;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportsImportDESFire
    {
        Task ImportDESFireMessage(XElement payload, ImportDESFireMessageType messageType);
    }
}

// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Reporting.IField; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public partial interface IField
    {
    }
}

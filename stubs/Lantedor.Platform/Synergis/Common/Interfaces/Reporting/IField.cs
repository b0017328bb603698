// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Reporting.IField; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public interface IField
    {
        string Title { get; }

        string SortFieldName { get; }

        bool IsSortable { get; }

        bool IsDisplayable { get; }
    }
}

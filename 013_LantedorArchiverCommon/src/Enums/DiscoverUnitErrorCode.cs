#nullable disable
namespace Lantedor.Archiver.Common.Enums;

/// <summary>
/// Outcome of a unit discovery; any value other than Ok makes the other results invalid.
/// </summary>
public enum DiscoverUnitErrorCode
{
    Ok
}

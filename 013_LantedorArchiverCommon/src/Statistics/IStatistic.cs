#nullable disable
namespace Lantedor.Archiver.Common.Statistics;

/// <summary>
/// A statistic identified by its source, name and type.
/// </summary>
public interface IStatistic
{
    string Name { get; }

    string Source { get; }

    StatisticType Type { get; }
}

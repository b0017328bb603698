#nullable disable
namespace Lantedor.Archiver.Common.Statistics;

/// <summary>
/// Kind of a statistic; part of its identity. The part names no value of it.
/// </summary>
public enum StatisticType
{
}

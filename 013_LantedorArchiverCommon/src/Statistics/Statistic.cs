/*
 * Adds a typed, settable value to a statistic; equality and hashing ignore it.
 */
#nullable disable
namespace Lantedor.Archiver.Common.Statistics;

public class Statistic<T> : BaseStatistic
{
    public T Value { get; set; }

    public Statistic(string source, string name, StatisticType type, T value)
      : base(source, name, type)
    {
      this.Value = value;
    }
}

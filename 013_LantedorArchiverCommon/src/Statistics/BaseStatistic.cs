/*
 * Identifies a statistic by source, name and type. Two statistics are equal when all three match,
 * and the hash XORs the same three fields so equal statistics hash alike.
 */
using System;

#nullable disable
namespace Lantedor.Archiver.Common.Statistics;

public class BaseStatistic : IStatistic, IEquatable<IStatistic>
{
    public string Name { get; private set; }

    public string Source { get; private set; }

    public StatisticType Type { get; private set; }

    public BaseStatistic(string source, string name, StatisticType type)
    {
      this.Source = source;
      this.Name = name;
      this.Type = type;
    }

    public override bool Equals(object other)
    {
      // Objects that are not BaseStatistic fall back to object's reference equality.
      if (!(other is BaseStatistic))
        return base.Equals(other);
      return this.Equals((IStatistic) (other as BaseStatistic));
    }

    public bool Equals(IStatistic other)
    {
      return !(this.Source != other.Source) && !(this.Name != other.Name) && this.Type == other.Type;
    }

    public override int GetHashCode()
    {
      int hashCode = this.Source.GetHashCode();
      return hashCode ^ this.Name.GetHashCode() ^ this.Type.GetHashCode();
    }
}

using System;
using System.Collections.Generic;

#nullable disable
namespace Lantedor.Archiver.Common.Statistics;

/// Class that holds the event args for the statistic update event.
public class UpdateStatisticEventArgs : System.EventArgs
{
    public List<IStatistic> Statistics { get; private set; }

    /// <summary>
    /// Keeps the given list itself; later changes by the caller show through.
    /// </summary>
    public UpdateStatisticEventArgs(List<IStatistic> statistics) => this.Statistics = statistics;

    /// <summary>
    /// Wraps a single statistic in a new one-item list.
    /// </summary>
    public UpdateStatisticEventArgs(IStatistic statistic)
    {
      this.Statistics = new List<IStatistic>();
      this.Statistics.Add(statistic);
    }
}

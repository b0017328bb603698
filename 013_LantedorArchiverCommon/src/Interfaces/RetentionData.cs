/*
 * Pairs a collection Guid with whether retention is on and its period.
 */
using System;

#nullable disable
namespace Lantedor.Archiver.Common.Interfaces;

public struct RetentionData
{
    public System.Guid Collection { get; set; }

    public bool RetentionEnabled { get; set; }

    public TimeSpan RetentionPeriod { get; set; }
}

/*
 * Holds a hardening status per Guid key plus a flag that starts false; the constructor creates an
 * empty dictionary so callers can add entries at once.
 */
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Collections.Generic;

#nullable disable
namespace Lantedor.Archiver.Common.SecurityComponent;

public class AgentHardeningStatus
{
    public bool AlwaysRecommendation { get; set; }

    public Dictionary<Guid, HardeningStatus> HardeningStatuses;

    public AgentHardeningStatus()
    {
      this.HardeningStatuses = new Dictionary<Guid, HardeningStatus>();
      this.AlwaysRecommendation = false;
    }
}

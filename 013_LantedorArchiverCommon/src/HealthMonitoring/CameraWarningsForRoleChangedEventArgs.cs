using Lantedor.Archiver.Common.Enums;
using System;
using System.Collections.Generic;

#nullable disable
namespace Lantedor.Archiver.Common.HealthMonitoring;

/// Class that holds the event args for a camera warning on a role.
public class CameraWarningsForRoleChangedEventArgs : System.EventArgs
{
    /// The list of cameras affected.
    public List<Guid> AffectedCameras { get; private set; }

    /// The type of warning.
    public OmnicastEvent WarningType { get; private set; }

    /// A localized string of the event details
    public string LocalizedDetails { get; private set; }

    /// A localized string of the event message
    public string LocalizedMessage { get; private set; }

    /// <summary>
    /// Stores the given values as they are, with no null checks; the cameras list is kept by
    /// reference, not copied.
    /// </summary>
    public CameraWarningsForRoleChangedEventArgs(
      OmnicastEvent warningType,
      string localizedMessage,
      string localizedDetails,
      List<Guid> affectedCameras)
    {
      this.WarningType = warningType;
      this.LocalizedMessage = localizedMessage;
      this.LocalizedDetails = localizedDetails;
      this.AffectedCameras = affectedCameras;
    }
}

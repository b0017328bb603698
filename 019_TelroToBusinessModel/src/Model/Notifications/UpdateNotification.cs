using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Model.Notifications
{
    /// <summary>
    /// A notification that an update is available.
    /// </summary>
    public class UpdateNotification : GusNotification
    {
        public string Version { get; set; }

        public UpdateType UpdateType { get; set; }
    }
}

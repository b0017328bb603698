// Stand-in for the host's Lantedor.VideoSurveillance.BusinessObjects.VideoFeatureFlags; the host is not shipped.
namespace Lantedor.VideoSurveillance.BusinessObjects
{
    /// <summary>
    /// The video features turned on in this client.
    /// </summary>
    public static class VideoFeatureFlags
    {
        public class ArchiverFlags
        {
            public static ArchiverFlags Instance { get; } = new ArchiverFlags();

            /// <summary>
            /// Whether the archives task's timeline zooms with the mouse wheel.
            /// </summary>
            public bool ArchivesTaskTimelineZoom { get; set; }
        }
    }
}

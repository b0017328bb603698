// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.TickInterval; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces
{
    public class TickInterval
    {
        /// <summary>
        /// The time between two ticks, in milliseconds.
        /// </summary>
        public int MilliSec { get; set; }

        /// <summary>
        /// Every how many ticks a major tick is drawn; 0 for none.
        /// </summary>
        public int MajorTick { get; set; }
    }
}

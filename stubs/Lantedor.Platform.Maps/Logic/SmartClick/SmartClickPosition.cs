// Stand-in for the map module's own Lantedor.Platform.Maps.Logic.SmartClick.SmartClickPosition, which was not shipped with the part.
using System.Windows;

namespace Lantedor.Platform.Maps.Logic.SmartClick
{
    /// <summary>
    /// A smart click: where it was made on the map.
    /// </summary>
    public class SmartClickPosition
    {
        public SmartClickPosition(double x, double y)
        {
        }

        /// <summary>
        /// An area selection: the top left corner and the size of the area.
        /// </summary>
        public SmartClickPosition(double x, double y, Size size)
        {
        }
    }
}

// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MOImage, which was not shipped with the part.
using System;
using System.Windows.Media;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Map object of an image (a file of the directory), which may link to an entity.
    /// </summary>
    public class MOImage : MOLink
    {
        public override Guid Type => EntityTypeId.Image;

        /// <summary>
        /// How the image fills its bounds.
        /// </summary>
        public Stretch Stretch { get; set; }

        public override IMapObjectView CreateView()
        {
            return new ImageItem(this);
        }
    }
}

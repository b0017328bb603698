// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.IconTemplate; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet
{
    public class IconTemplate
    {
        private IconTemplate(string shape)
        {
            Shape = shape;
        }

        /// <summary>
        /// The icon as path markup.
        /// </summary>
        public string Shape { get; }

        public static IconTemplate BuildShapeTemplate(string shape) => new IconTemplate(shape);
    }
}

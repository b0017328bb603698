// Stand-in for the host's Lantedor.Platform.Correlation.Models.DatumVisualModel; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.Video;

namespace Lantedor.Platform.Correlation.Models
{
    /// <summary>
    /// How the data of a data source are drawn.
    /// </summary>
    public class DatumVisualModel
    {
        public bool IsVisible { get; set; }

        public FieldTemplate ForegroundColor { get; set; }

        public FieldTemplate Title { get; set; }

        public FieldTemplate Description { get; set; }

        public IconTemplate Icon { get; set; }

        public List<KeyValuePair<string, FieldTemplate>> Fields { get; set; }

        public string ResourceDictionary { get; set; }
    }
}

// Stand-in for SharpKml (not served here): the points of a KML <coordinates> element, whose text
// holds "longitude,latitude[,altitude]" tuples separated by white space.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace SharpKml.Base
{
    public class CoordinateCollection : Collection<Vector>
    {
        /// <summary>The KML text of the points, one "longitude,latitude" tuple a line.</summary>
        public override string ToString()
        {
            return string.Join("\n", this.Select(v => string.Format(CultureInfo.InvariantCulture, "{0},{1}", v.Longitude, v.Latitude)));
        }

        /// <summary>Reads KML coordinates text; the altitude of a tuple is not kept.</summary>
        internal static CoordinateCollection Parse(string text)
        {
            var coordinates = new CoordinateCollection();
            foreach (string tuple in text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] values = tuple.Split(',');
                if (values.Length < 2 || values.Length > 3)
                {
                    throw new FormatException("Invalid KML coordinate: " + tuple);
                }

                coordinates.Add(new Vector(double.Parse(values[1], CultureInfo.InvariantCulture), double.Parse(values[0], CultureInfo.InvariantCulture)));
            }

            return coordinates;
        }
    }
}

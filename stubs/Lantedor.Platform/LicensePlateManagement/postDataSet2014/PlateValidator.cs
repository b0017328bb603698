// Stand-in for the host's Lantedor.LicensePlateManagement.postDataSet2014.PlateValidator; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.postDataSet2014
{
    public static class PlateValidator
    {
        /// <summary>
        /// The plates of a list typed by the user; this stand-in takes commas and semicolons as separators.
        /// </summary>
        public static IEnumerable<string> SplitPlateListOnValidSeparators(string plates)
        {
            return plates.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

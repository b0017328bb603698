/*
 * Orders product Guids so that Security Center always comes first and every other id falls back to
 * Guid ordering.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Comparers
{
    /// <summary>
    /// Orders product ids with Security Center first, then by id.
    /// </summary>
    public class ProductIdComparer : IComparer<Guid>
    {
        public int Compare(Guid x, Guid y)
        {
            // Checked first so two Security Center ids compare as 0 instead of one claiming to
            // come first.
            if (x == y)
            {
                return 0;
            }

            if (x == ProductIds.SecurityCenter)
            {
                return -1;
            }

            if (y == ProductIds.SecurityCenter)
            {
                return 1;
            }

            return x.CompareTo(y);
        }
    }
}

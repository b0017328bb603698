/*
 * Equality comparer that treats two rehydrations as equal when they have the same concrete type,
 * camera id, start time and end time. Timing fields, message and state are ignored.
 */
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.Services
{
    public class RehydrationComparer : IEqualityComparer<IRehydration>
    {
        public bool Equals(IRehydration x, IRehydration y)
        {
            // Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y)) return true;

            // Instances of different concrete classes are never equal, even when their fields
            // match.
            if (x.GetType() != y.GetType())
            {
                return false;
            }

            return x.CameraId.Equals(y.CameraId)
                && x.StartTime.Equals(y.StartTime)
                && x.EndTime.Equals(y.EndTime);
        }

        public int GetHashCode(IRehydration obj)
        {
            // Combines the three compared fields using multiply-by-397 and XOR, so equal records
            // hash equally. The concrete type is not part of the hash.
            return ((((obj.CameraId.GetHashCode() * 397) ^ obj.StartTime.GetHashCode()) * 397) ^ obj.EndTime.GetHashCode());
        }
    }
}

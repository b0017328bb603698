// Stand-in for the host's Lantedor.Platform.Windows.Controls.Distance; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A length in a unit.
    /// </summary>
    public struct Distance
    {
        public static readonly Distance Empty = new Distance(0, DistanceUnit.Meter);

        public Distance(double value, DistanceUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }

        public DistanceUnit Unit { get; }

        private double Meters => Value * MetersPer(Unit);

        public static Distance FromMeters(double meters) => new Distance(meters, DistanceUnit.Meter);

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers, DistanceUnit.Kilometer);

        public Distance ToUnitType(DistanceUnit unit) => new Distance(Meters / MetersPer(unit), unit);

        public static bool operator <(Distance left, Distance right) => left.Meters < right.Meters;

        public static bool operator >(Distance left, Distance right) => left.Meters > right.Meters;

        private static double MetersPer(DistanceUnit unit)
        {
            switch (unit)
            {
                case DistanceUnit.Centimeter:
                    return 0.01;
                case DistanceUnit.Kilometer:
                    return 1000;
                case DistanceUnit.Feet:
                    return 0.3048;
                default:
                    return 1;
            }
        }
    }
}

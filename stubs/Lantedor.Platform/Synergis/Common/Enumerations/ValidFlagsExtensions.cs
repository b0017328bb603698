// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.ValidFlagsExtensions; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public static class ValidFlagsExtensions
    {
        public static bool HasAtLeastOneFlag(this ValidFlags flags, ValidFlags other) => (flags & other) != 0;
    }
}

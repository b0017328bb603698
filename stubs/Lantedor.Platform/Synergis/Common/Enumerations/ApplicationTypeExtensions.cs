// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.ApplicationTypeExtensions; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public static class ApplicationTypeExtensions
    {
        /// <summary>
        /// True when applications of this type are shown to the user.
        /// </summary>
        public static bool IsDisplayable(this ApplicationType applicationType) => true;
    }
}

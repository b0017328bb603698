// Stand-in for the host's Lantedor.Configuration.Settings.Sections.ErrorHandlingSection; the host is not shipped.
namespace Lantedor.Configuration.Settings.Sections
{
    /// <summary>
    /// The error-handling section of the general settings.
    /// </summary>
    public class ErrorHandlingSection
    {
    }
}

// Stand-in for the host's Lantedor.Synergis.Commands.Heading; the host is not shipped.
namespace Lantedor.Synergis.Commands
{
    /// <summary>
    /// A compass heading.
    /// </summary>
    public class Heading
    {
    }
}

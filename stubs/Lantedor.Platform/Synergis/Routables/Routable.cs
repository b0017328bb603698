// Stand-in for the host's Lantedor.Synergis.Routables.Routable; the host is not shipped.
namespace Lantedor.Synergis.Routables
{
    /// <summary>
    /// Base of everything the directory routes between applications.
    /// </summary>
    public abstract class Routable
    {
    }
}

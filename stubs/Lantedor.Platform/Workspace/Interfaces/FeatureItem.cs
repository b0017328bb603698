// Stand-in for the host's Lantedor.Workspace.Interfaces.FeatureItem; the host is not shipped.
namespace Lantedor.Workspace.Interfaces
{
    public class FeatureItem
    {
        public bool IsAvailable { get; set; }
    }
}

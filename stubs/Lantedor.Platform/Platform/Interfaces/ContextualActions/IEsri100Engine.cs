// Stand-in for the host's Lantedor.Platform.Interfaces.ContextualActions.IEsri100Engine; the host is not shipped.
namespace Lantedor.Platform.Interfaces.ContextualActions
{
    /// <summary>
    /// The Esri 100 mapping engine.
    /// </summary>
    public interface IEsri100Engine
    {
    }
}

// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.Logic.SmartClick.ISmartClickCapable; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps.Logic.SmartClick
{
    /// <summary>
    /// A view that reacts to a smart click (a PTZ camera).
    /// </summary>
    public interface ISmartClickCapable
    {
        /// <summary>
        /// Moves to the PTZ values a smart click computed for this view.
        /// </summary>
        void OnSmartClick(object ptzValues);
    }
}

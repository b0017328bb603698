// Stand-in for the host's Lantedor.Platform.Interfaces.Video.EventArgs.PopupEventArgs; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Video.EventArgs
{
    public class PopupEventArgs
    {
        public bool IsVisible { get; set; }
    }
}

// Stand-in for the host's Lantedor.Workspace.WorkspaceMessageBox (the message box shown over the workspace); the host is not shipped.
using Lantedor.Windows.Controls;

namespace Lantedor.Workspace
{
    public static class WorkspaceMessageBox
    {
        public static EmoMessageBoxResult Show(string message, string details, string caption, EmoMessageBoxImage image) => new EmoMessageBoxResult();

        public static EmoMessageBoxResult Show(string message, string details, string caption, string checkBoxText, EmoMessageBoxImage image, EmoMessageBoxInput input) => new EmoMessageBoxResult();
    }
}

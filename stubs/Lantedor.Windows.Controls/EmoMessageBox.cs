// Stand-in for the platform's Lantedor.Windows.Controls.EmoMessageBox (the message box of the workspace); the control library is not shipped.
using System;
using System.Windows;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// The platform's message box. This stand-in shows nothing.
    /// </summary>
    public static class EmoMessageBox
    {
        public static void ShowException(Exception exception)
        {
        }

        public static EmoMessageBoxResult Show(string message, string details, string caption, EmoMessageBoxImage image) => new EmoMessageBoxResult();

        public static EmoMessageBoxResult Show(string message, string details, string caption, string checkBoxText, EmoMessageBoxImage image, EmoMessageBoxInput input) => new EmoMessageBoxResult();

        public static EmoMessageBoxResult Show(string message, string details, string caption, EmoMessageBoxImage image, Window owner) => new EmoMessageBoxResult();
    }

    public enum EmoMessageBoxImage
    {
        Error,
        Exclamation,
        Warning
    }

    /// <summary>
    /// The buttons a message box shows, and the one the user pressed.
    /// </summary>
    public enum EmoMessageBoxInput
    {
        Ok,
        OKButton,
        Yes,
        YesNo
    }

    public class EmoMessageBoxResult
    {
        public EmoMessageBoxInput Input { get; set; }
    }
}

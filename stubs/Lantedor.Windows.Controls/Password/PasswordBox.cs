// Stand-in for the host's Lantedor.Windows.Controls.Password.PasswordBox; the host is not shipped.
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls.Password
{
    /// <summary>
    /// A password input whose text can be set and read.
    /// </summary>
    public class PasswordBox : Control
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox), new PropertyMetadata(string.Empty));

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
    }
}

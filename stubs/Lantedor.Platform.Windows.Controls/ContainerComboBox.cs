// Stand-in for the host's Lantedor.Platform.Windows.Controls.ContainerComboBox; the host is not shipped.
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A combo box whose drop-down holds a control; the closed box shows the text and image it is given.
    /// </summary>
    public class ContainerComboBox : ComboBox
    {
        public string DisplayedText { get; set; }

        public ImageSource DisplayedImage { get; set; }
    }
}

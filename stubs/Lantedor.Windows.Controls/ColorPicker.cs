// Stand-in for the host's Lantedor.Windows.Controls.ColorPicker; the host is not shipped.
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// A color chooser.
    /// </summary>
    public class ColorPicker : Control
    {
        Color m_currentColor;

        public Color CurrentColor
        {
            get { return m_currentColor; }
            set
            {
                m_currentColor = value;
                CurrentColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentColorChanged;
    }
}

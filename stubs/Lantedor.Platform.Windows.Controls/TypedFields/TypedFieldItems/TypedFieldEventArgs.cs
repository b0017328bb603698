// Stand-in for the host's Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.TypedFieldEventArgs; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    public class TypedFieldEventArgs : EventArgs
    {
    }
}

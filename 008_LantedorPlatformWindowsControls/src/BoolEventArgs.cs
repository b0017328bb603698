using System;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Class of boolean event arguments
    /// </summary>
    public class BoolEventArgs : EventArgs
    {
        /// <summary>
        /// Carries one flag. It is settable, so handlers may change it.
        /// </summary>
        public BoolEventArgs(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// Value
        /// </summary>
        public bool Value { get; set; }
    }
}

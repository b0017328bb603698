// Stand-in for the host's Lantedor.Utils.Utilities; the host is not shipped.
using System.Windows.Input;

namespace Lantedor.Utils
{
    public static class Utilities
    {
        public static string RemoveDiacritics(string text) => text;

        /// <summary>
        /// The text a key types; the sign keys give "-" and "+".
        /// </summary>
        public static string ConvertKeyToString(Key key)
        {
            switch (key)
            {
                case Key.OemMinus:
                case Key.Subtract:
                    return "-";
                case Key.OemPlus:
                case Key.Add:
                    return "+";
                default:
                    return key.ToString();
            }
        }
    }
}

// Stand-in for the base library's Lantedor.Enum<T> (typed enum helpers); the maker's base libraries are not shipped.
namespace Lantedor
{
    /// <summary>
    /// Enum helpers typed by the enum.
    /// </summary>
    public static partial class Enum<T>
        where T : struct
    {
        public static bool TryParse(string value, bool ignoreCase, out T result) => System.Enum.TryParse(value, ignoreCase, out result);
    }
}

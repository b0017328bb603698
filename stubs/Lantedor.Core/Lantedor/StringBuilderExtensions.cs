// Stand-in for the base library's StringBuilder extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System.Text;

namespace Lantedor
{
    public static class StringBuilderExtensions
    {
        /// <summary>Appends the formatted text followed by a line terminator.</summary>
        public static StringBuilder AppendLine(this StringBuilder builder, string format, params object[] args) => builder.AppendFormat(format, args).AppendLine();
    }
}

// Stand-in for the host's Lantedor.Platform.Common.Core.Converters.EnumToTextConverter; the host is not shipped.
using System;

namespace Lantedor.Platform.Common.Core.Converters
{
    public static class EnumToTextConverter
    {
        public static string ConvertEnumToText(Enum value, bool useShortText) => value?.ToString();
    }
}

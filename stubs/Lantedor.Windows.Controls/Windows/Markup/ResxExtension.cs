// Stand-in for the host's Lantedor.Windows.Markup.ResxExtension; the host is not shipped.
using System;
using System.Globalization;
using System.Windows.Markup;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Windows.Markup
{
    /// <summary>
    /// {Resx String, ResxName=..., Key=...}: a string (by numeric id) or binary resource of the platform's resource tables.
    /// The stand-in has no binary resources.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class ResxExtension : MarkupExtension
    {
        public ResxExtension()
        {
        }

        public ResxExtension(ResxType type)
        {
            Type = type;
        }

        public ResxType Type { get; set; }

        public string ResxName { get; set; }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            int id;
            if (Type == ResxType.String && int.TryParse(Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                return TLanguage.GetString(id);
            }

            return null;
        }
    }
}

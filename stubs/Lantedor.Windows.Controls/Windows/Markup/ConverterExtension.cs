// Stand-in for the host's Lantedor.Windows.Markup.ConverterExtension; the host is not shipped.
using System;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Lantedor.Windows.Markup
{
    /// <summary>
    /// {Converter Name}: one of the platform's shared value converters by name.
    /// </summary>
    [MarkupExtensionReturnType(typeof(System.Windows.Data.IValueConverter))]
    public class ConverterExtension : MarkupExtension
    {
        public ConverterExtension()
        {
        }

        public ConverterExtension(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Name == "BooleanToVisibility" ? new BooleanToVisibilityConverter() : null;
        }
    }
}

// Stand-in for the host's Lantedor.Platform.Resources.Provider.StringResource; the host is not shipped.
using System;
using System.Windows.Markup;

namespace Lantedor.Platform.Resources.Provider
{
    /// <summary>
    /// {groupres:StringResource key}: a string of the platform's resource groups. The stand-in has no resource
    /// groups: the text is the key.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class StringResource : MarkupExtension
    {
        public StringResource()
        {
        }

        public StringResource(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Key;
        }
    }
}

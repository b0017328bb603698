// Stand-in for the control library's XAML namespace mapping: its markup extensions ({Resx ...}, {Converter ...}) are used without a prefix.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "Lantedor.Windows.Markup")]

// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Reporting.Warning; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    /// <summary>
    /// A warning a filter shows about its criteria: the filter's title and the text.
    /// </summary>
    public class Warning
    {
        public Warning(string title, string text)
        {
            Title = title;
            Text = text;
        }

        public string Title { get; }

        public string Text { get; }
    }
}

// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.CriteriaSummary; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Criterias
{
    /// <summary>
    /// The text that sums a filter's criteria up, with an optional title.
    /// </summary>
    public class CriteriaSummary
    {
        public CriteriaSummary()
        {
        }

        public CriteriaSummary(string title, string text)
        {
            Title = title;
            Text = text;
        }

        public string Title { get; }

        public string Text { get; }

        public CriteriaSummary(string text)
            : this(null, text)
        {
        }
    }
}

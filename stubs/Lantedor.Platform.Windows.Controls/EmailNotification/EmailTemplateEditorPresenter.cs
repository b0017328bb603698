// Stand-in for the host's Lantedor.Platform.Windows.Controls.EmailNotification.EmailTemplateEditorPresenter; the host is not shipped.
using System.Windows.Documents;

namespace Lantedor.Platform.Windows.Controls.EmailNotification
{
    public class EmailTemplateEditorPresenter
    {
        /// <summary>
        /// Replaces the content of the range with the HTML text.
        /// </summary>
        public static void ImportAsHtml(TextRange range, string html)
        {
        }
    }
}

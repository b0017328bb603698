// Stand-in for the host's Lantedor.Platform.Windows.Controls.EmailNotification.EmailComposerDlg; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Platform.Windows.Controls.EmailNotification
{
    /// <summary>
    /// The dialog where the subject and HTML message of an email action are written.
    /// </summary>
    public class EmailComposerDlg : Window, IDisposable
    {
        public IEnumerable<Guid> ImageAttachments { get; private set; } = Enumerable.Empty<Guid>();

        public void Initialize(IWorkspace workspace, bool isE2A, string subject, string message, bool isMessageHtml, List<Guid> imageAttachments,
            EventTypeData sourceEventType, EntityTypeData sourceEntityType, EntityTypeData conditionalEntityType, bool supportFields)
        {
        }

        public string GetSubject() => null;

        public string GetMessage() => null;

        public string GetPlainMessage() => null;

        public void Dispose()
        {
        }
    }
}

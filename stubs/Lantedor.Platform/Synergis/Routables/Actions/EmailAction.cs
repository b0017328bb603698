// Stand-in for the host's Lantedor.Synergis.Routables.Actions.EmailAction; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace Lantedor.Synergis.Routables.Actions
{
    /// <summary>
    /// The action that sends an email.
    /// </summary>
    public class EmailAction : RoutableAction
    {
        public string Subject { get; set; }

        public string Message { get; set; }

        public bool IsMessageHtml { get; set; }

        public MailPriority Priority { get; set; }

        public bool SupportFields { get; set; }

        public List<Guid> ImageAttachments { get; set; }
    }
}

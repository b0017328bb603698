using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using System.Windows.Documents;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.Email;
using Lantedor.Platform.Windows.Controls.EmailNotification;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Platform.Windows.Controls.Email
{
    /// <summary>
    /// Interaction logic for EmailActionSpecific.xaml
    /// </summary>
    public partial class EmailActionSpecific
    {
        #region Dependency properties

        /// <summary>
        /// The <see cref="DependencyProperty"/> to get or set the Is E2A Property.
        /// </summary>
        public static readonly DependencyProperty IsE2AProperty =
            DependencyProperty.Register("IsE2A", typeof(bool), typeof(EmailActionSpecific), new PropertyMetadata(false));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to get or set if the email and its subject are valid.
        /// </summary>
        public static readonly DependencyProperty IsEmailValidProperty =
            DependencyProperty.Register("IsEmailValid", typeof(bool), typeof(EmailActionSpecific), new PropertyMetadata(true));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to get or set the email body message.
        /// </summary>
        public static readonly DependencyProperty MessagePreviewProperty =
            DependencyProperty.Register("MessagePreview", typeof(string), typeof(EmailActionSpecific), new PropertyMetadata(null));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to get or set the email subject.
        /// </summary>
        public static readonly DependencyProperty SubjectProperty =
            DependencyProperty.Register("Subject", typeof(string), typeof(EmailActionSpecific), new PropertyMetadata(null));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to get or set the email notification priority.
        /// </summary>
        public static readonly DependencyProperty SelectedPriorityProperty =
            DependencyProperty.Register("SelectedPriority", typeof(MailPriority), typeof(EmailActionSpecific), new PropertyMetadata(MailPriority.Normal, OnPropertyPriorityChanged));

        #endregion

        private bool m_isUpdating;
        private string m_plainMessage;

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailActionSpecific()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised when the user modifies this action.
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Gets or sets Is E2A (Enterprise) Property.
        /// </summary>
        public bool IsE2A
        {
            get { return (bool)GetValue(IsE2AProperty); }
            set { SetValue(IsE2AProperty, value); }
        }

        /// <summary>
        /// Gets or sets if email and its subject are valid.
        /// </summary>
        public bool IsEmailValid
        {
            get { return (bool)GetValue(IsEmailValidProperty); }
            set { SetValue(IsEmailValidProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Message Preview.
        /// </summary>
        public string MessagePreview
        {
            get { return (string)GetValue(MessagePreviewProperty); }
            set { SetValue(MessagePreviewProperty, value); }
        }

        /// <summary>
        /// Gets the list of email notification prioty.
        /// </summary>
        public List<MailPriority> Priorities => Enum.GetValues(typeof(MailPriority)).Cast<MailPriority>().ToList();

        /// <summary>
        /// Gets or sets the selected priority.
        /// </summary>
        public MailPriority SelectedPriority
        {
            get { return (MailPriority)GetValue(SelectedPriorityProperty); }
            set { SetValue(SelectedPriorityProperty, value); }
        }

        /// <summary>
        /// Gets or subject Message setter/getter.
        /// </summary>
        public string Subject
        {
            get { return (string)GetValue(SubjectProperty); }
            set { SetValue(SubjectProperty, value); }
        }

        /// <summary>
        /// Workspace
        /// </summary>
        public IWorkspace Workspace { get; set; }

        /// <summary>
        /// Gets or Sets the email action.
        /// </summary>
        public RoutableAction Action { get; set; }

        /// <summary>
        /// Gets or sets the conditional entity type.
        /// </summary>
        public EntityTypeData ConditionalEntityType { get; set; }

        /// <summary>
        /// Gets or Sets the entity type being the source of the event.
        /// </summary>
        public EntityTypeData SourceEntityType { get; set; }

        /// <summary>
        /// Gets or Sets the source event type.
        /// </summary>
        public EventTypeData SourceEventType { get; set; }

        /// <summary>
        /// True when action contains macros.
        /// </summary>
        public bool SupportFields { get; private set; }

        private static void OnPropertyPriorityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only instances of this control react. Any other owner is ignored.
            var control = d as EmailActionSpecific;
            control?.OnPriorityChanged();
        }

        private void OnPriorityChanged()
        {
            // Skips changes made by UpdateAction, whose priority assignment would otherwise report
            // a modification on every load.
            if (m_isUpdating)
            {
                return;
            }

            // Only an EmailAction carries a priority. For other actions the selection changes but
            // nothing is reported.
            var emailAction = Action as EmailAction;
            if (emailAction != null)
            {
                emailAction.Priority = SelectedPriority;
                OnModified();
            }
        }

        private void OnComposeMailClicked(object sender, RoutedEventArgs e)
        {
            // The composer edits EmailAction fields only, so the button does nothing for any other
            // action type.
            var emailAction = Action as EmailAction;
            if (emailAction == null)
            {
                return;
            }

            using (var dialog = new EmailComposerDlg())
            {
                // Owning the dialog keeps it modal over the window that hosts this control.
                dialog.Owner = Window.GetWindow(this);
                dialog.Initialize(Workspace, IsE2A, Subject, emailAction.Message,
                    emailAction.IsMessageHtml, emailAction.ImageAttachments,
                    SourceEventType, SourceEntityType, ConditionalEntityType, SupportFields);
                // ShowDialog returns a nullable bool, and only an explicit true applies the
                // composer's changes. Cancel or close leaves the action untouched.
                var dialogResult = dialog.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    Subject = dialog.GetSubject();
                    // The plain text is kept apart from the HTML message because both the preview
                    // and Validate work on plain text.
                    m_plainMessage = dialog.GetPlainMessage();
                    MessagePreview = GetMessagePreview(m_plainMessage);
                    if (emailAction != null)
                    {
                        // The composer's result is always stored as HTML, whatever format the
                        // action had before, which is why UpdateAction imports the message as
                        // HTML.
                        emailAction.IsMessageHtml = true;
                        emailAction.Message = dialog.GetMessage();
                        emailAction.Subject = Subject;
                        // The priority is copied again here, so the action matches the combo box
                        // even if the earlier priority change was skipped.
                        emailAction.Priority = SelectedPriority;
                        emailAction.ImageAttachments =
                            dialog.ImageAttachments.ToList();
                        OnModified();
                    }

                    Validate();
                }
            }
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="action">The action to edit.</param>
        /// <param name="actionUsage">The usage type of this action.</param>
        /// <param name="sourceEventType">The event on which the execution of this action is conditioned</param>
        /// <param name="sourceEntityType">The entity type being the source of the event</param>
        /// <param name="conditionalEntityType">The entity to which the triggering event is attached</param>
        public void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage, EventTypeData sourceEventType, EntityTypeData sourceEntityType, EntityTypeData conditionalEntityType)
        {
            Workspace = workspace;

            Action = action;
            SourceEventType = sourceEventType;
            // The source entity is resolved first because the conditional entity below is derived
            // from the resolved value, not from the raw argument.
            SourceEntityType = EmailHelper.GetSourceEntityType(sourceEventType, sourceEntityType);
            ConditionalEntityType = EmailHelper.GetConditionalEntityType(sourceEventType, SourceEntityType, conditionalEntityType);
            // IsE2A is passed to the composer and is true only for client-to-enterprise usage.
            IsE2A = actionUsage == ActionUsage.ClientToEnterprise;
        }

        /// <summary>
        /// Updates the editor to match the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public void UpdateAction(RoutableAction action)
        {
            Action = action;
            // Raised while copying the action into the editor so that setting SelectedPriority
            // below does not write back to the action or raise Modified for a load that the user
            // did not make.
            m_isUpdating = true;
            var emailAction = action as EmailAction;
            if (emailAction != null)
            {
                // Reset first so an action without a message does not keep the previous action's
                // plain text, which Validate would otherwise check against the new source.
                m_plainMessage = string.Empty;
                if (!string.IsNullOrEmpty(emailAction.Message))
                {
                    var doc = new FlowDocument();
                    var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                    // The stored message is HTML. Importing it into a throwaway FlowDocument gives
                    // the plain text that the preview shows and that the field check reads.
                    EmailTemplateEditorPresenter.ImportAsHtml(range, emailAction.Message);
                    m_plainMessage = range.Text;
                    MessagePreview = GetMessagePreview(m_plainMessage);
                }

                Subject = emailAction.Subject;
                SelectedPriority = emailAction.Priority;
                // SupportFields must be set before Validate, which depends on it to decide whether
                // placeholders are checked at all.
                SupportFields = emailAction.SupportFields;
                Validate();
            }

            m_isUpdating = false;
        }

        /// <summary>
        /// Notify the class that the source of the email action changed.
        /// </summary>
        /// <param name="sourceEntityType">Entity type being the source of the event.</param>
        /// <param name="sourceEventType">The type of the event</param>
        /// <param name="conditionalEntityType">The conditional entity that this action is being associated with.</param>
        public void UpdateSource(EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType)
        {
            // A new source can change which placeholders fit, so the email is checked again after
            // the update.
            SourceEntityType = sourceEntityType;
            SourceEventType = sourceEventType;
            // Unlike Initialize, the source entity is taken as given here, and only the
            // conditional entity is derived.
            ConditionalEntityType = EmailHelper.GetConditionalEntityType(sourceEventType, SourceEntityType, conditionalEntityType);

            Validate();
        }

        private string GetMessagePreview(string message)
        {
            // A null or empty message is returned unchanged, so the preview can be null.
            if (string.IsNullOrEmpty(message))
            {
                return message;
            }

            // Only CRLF breaks split lines, and blank lines are dropped. For example,
            // "Hello\r\n\r\nBody" gives ["Hello", "Body"], so the preview is "Hello" plus the
            // continuation text.
            var splittedLines = message.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (splittedLines.Length > 0)
            {
                message = splittedLines.First();
            }

            // The continuation text is added only when more than one non-blank line exists, which
            // marks that the preview is cut short.
            if (splittedLines.Length > 1)
            {
                message += TLanguage.GetString(3441);
            }

            return message;
        }

        private void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        private void Validate()
        {
            // Without field support there are no placeholders to check, so the email is always
            // treated as valid.
            if (SupportFields)
            {
                // Both the subject and the plain-text body must pass for the email to count as
                // valid. The body is checked from m_plainMessage, not from the stored HTML.
                IsEmailValid = EmailHelper.Validate(Workspace?.Proxy, Subject, SourceEventType, SourceEntityType, ConditionalEntityType) && EmailHelper.Validate(Workspace?.Proxy, m_plainMessage, SourceEventType, SourceEntityType, ConditionalEntityType);
            }
            else
            {
                IsEmailValid = true;
            }
        }
    }
}

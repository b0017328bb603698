// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Unit.GetPasswordChangeAttemptsResult; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public class GetPasswordChangeAttemptsResult
    {
        public GetPasswordChangeAttemptsResultStatus Status { get; set; }

        public IReadOnlyCollection<PasswordChangeAttempt> PasswordChangeAttempts { get; set; }

        public enum GetPasswordChangeAttemptsResultStatus
        {
            Success,
            Failed
        }
    }
}

/*
 * Asynchronous password operations addressed by a unit's Guid; the facade is IDisposable, so its
 * owner must dispose of it when done.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;

using Lantedor.Synergis.Routables.Actions.Unit;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    /// <summary>
    /// Unit password operations through the UnitAssistant role; failures throw
    /// UserManagementException with the error code.
    /// </summary>
    public interface IUserManagementFacade : IDisposable
    {
        Task ChangeActiveUserPasswordAsync(Guid unitGuid);

        /// <summary>
        /// Overload that takes the new password as a SecureString, unlike the one above, which
        /// takes no password.
        /// </summary>
        Task ChangeActiveUserPasswordAsync(Guid unitGuid, SecureString password);

        Task<IReadOnlyCollection<IPolicyRule>> GetPasswordPolicyRulesAsync(Guid unitGuid);

        Task<IReadOnlyCollection<PasswordChangeAttempt>> GetPasswordChangeAttemptsAsync(Guid unitGuid);

        Task RecoverUnitFromPasswordBackupsAsync(Guid unitGuid);
    }
}

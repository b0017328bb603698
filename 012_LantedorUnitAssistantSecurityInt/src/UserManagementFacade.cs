/*
 * Client-side entry point for unit password operations. The generated password change, the
 * attempts query and the recovery each send a routable action through the proxy's event manager
 * and wait for its result on an ActionResultReceiver, bounded by a 30-second timeout and by
 * RoleOfflineCts. The password-setting overload instead sends a request to the UnitAssistant role
 * and awaits its response. Failures in sending, waiting or the reported result become
 * UserManagementException with a matching error code. Each successful change, query or recovery
 * writes an activity trail entry if the audit log enables that activity type.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.Diagnostics;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Unit;
using Lantedor.Threading.Tasks;
using Lantedor.UnitAssistant.Interface.Common;
using Lantedor.UnitAssistant.Interface.Provider;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables;
using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    public sealed class UserManagementFacade : UnitAssistantFacade, IUserManagementFacade, IDisposable
    {
        private readonly ILocalizedStringProvider m_localizedStringProvider;
        /// <summary>
        /// Applies to every action wait in GetRoutableActionResultAsync. The request-based overload
        /// is bounded only by RoleOfflineCts.
        /// </summary>
        private static readonly TimeSpan s_requestTimeout = TimeSpan.FromSeconds(30);

        public UserManagementFacade(IDatastoreProxy proxy)
            : this(proxy, new PlatformLocalizedStringProvider())
        {
        }

        internal UserManagementFacade(IDatastoreProxy proxy, ILocalizedStringProvider localizedStringProvider)
            : base(proxy)
        {
            // The proxy is handed to the base class; only the string provider is checked here.
            Guard.ArgumentNotNull(localizedStringProvider, nameof(localizedStringProvider));
            m_localizedStringProvider = localizedStringProvider;
        }

        public async Task ChangeActiveUserPasswordAsync(Guid unitGuid)
        {
            // The action targets only this unit, and its RequestId is handed to the receiver.
            var action = ActionHelper.CreateActionGenerateAndChangePassword(Proxy, new[] { unitGuid });
            // The receiver subscribes before the action is sent, so a result arriving right after
            // SendRoutableAction is not missed. The using disposes it on every exit path,
            // including the exceptions below.
            using var resultReceiver
                = new ActionResultReceiver<ChangePasswordResultAction, ChangePasswordResultAction.ChangePasswordResult>(Proxy, action.RequestId);

            SendRoutableAction(action);
            var actionResult = await GetRoutableActionResultAsync<ChangePasswordResultAction, ChangePasswordResultAction.ChangePasswordResult>(resultReceiver);
            if (actionResult != ChangePasswordResultAction.ChangePasswordResult.Success)
            {
                // Maps the action result to an error code; for example, Unauthorized becomes
                // UserManagementErrorCode.Unauthorized.
                throw new UserManagementException("GenerateAndChangePasswordAction did not complete successfully.", ConvertChangePasswordResult(actionResult));
            }

            // Logged only after a successful result. The number is passed as the resource id of
            // the description text.
            LogActivityTrail(unitGuid, 15673, KnownActivityTypes.ChangeUnitPassword);
        }

        public async Task ChangeActiveUserPasswordAsync(Guid unitGuid, SecureString password)
        {
            var request = new ChangeActiveUserPasswordRequest(unitGuid, password);
            ChangeActiveUserPasswordResponse response;
            try
            {
                // Sends the request to the UnitAssistant role named in the system configuration.
                // WithCancellation abandons the wait once RoleOfflineCts is signalled.
                var destination = Proxy.EntityManager.SystemConfiguration.UnitAssistantId;
                response = await Proxy.RequestManager.SendRequestAsync<ChangeActiveUserPasswordResponse>(destination, request)
                                                        .WithCancellation(RoleOfflineCts.Token);
            }
            catch (OperationCanceledException ex)
            {
                // Placed before the general catch so that cancellation maps to RequestFailed. Any
                // other failure while sending maps to ProxyError.
                throw new UserManagementException("Action was canceled because the UnitAssistant role is unavailable.", ex, UserManagementErrorCode.RequestFailed);
            }
            catch (Exception ex)
            {
                throw new UserManagementException("Exception occured while sending request.", ex, UserManagementErrorCode.ProxyError);
            }

            // The role reports its own error code, which is thrown unchanged. Only Success leads
            // to the activity trail entry.
            if (response.Result == UserManagementErrorCode.Success)
            {
                LogActivityTrail(unitGuid, 15672, KnownActivityTypes.ChangeUnitPassword);
            }
            else
            {
                throw new UserManagementException(response.Result);
            }
        }

        public async Task<IReadOnlyCollection<IPolicyRule>> GetPasswordPolicyRulesAsync(Guid unitGuid)
        {
            // A unit with no stored login policy yields a null credential policy, which is passed
            // to the rules builder as it is.
            var loginPolicy = await GetLoginPolicyAsync(unitGuid);
            var credentialPolicy = loginPolicy?.PasswordPolicy;
            return GetPolicyRules(credentialPolicy);
        }

        public async Task<IReadOnlyCollection<PasswordChangeAttempt>> GetPasswordChangeAttemptsAsync(Guid unitGuid)
        {
            var action = ActionHelper.CreateActionGetPasswordAttempts(Proxy, new[] { unitGuid });
            using var resultReceiver
                = new ActionResultReceiver<GetPasswordChangeAttemptsResultAction, GetPasswordChangeAttemptsResult>(Proxy, action.RequestId);

            SendRoutableAction(action);
            var result = await GetRoutableActionResultAsync<GetPasswordChangeAttemptsResultAction, GetPasswordChangeAttemptsResult>(resultReceiver);
            // Any status other than Success becomes RequestFailed. The attempts are returned only
            // after the trail entry is logged.
            if (result.Status != GetPasswordChangeAttemptsResult.GetPasswordChangeAttemptsResultStatus.Success)
            {
                throw new UserManagementException(UserManagementErrorCode.RequestFailed);
            }

            LogActivityTrail(unitGuid, 16236, KnownActivityTypes.GetPasswordChangeAttempts);
            return result.PasswordChangeAttempts;
        }

        public async Task RecoverUnitFromPasswordBackupsAsync(Guid unitGuid)
        {
            var action = ActionHelper.CreateActionRecoverPassword(Proxy, new[] { unitGuid });
            using var resultReceiver
                = new ActionResultReceiver<RecoverPasswordResultAction, RecoverPasswordResultAction.RecoverPasswordResultStatus>(Proxy, action.RequestId);

            SendRoutableAction(action);
            var result = await GetRoutableActionResultAsync<RecoverPasswordResultAction, RecoverPasswordResultAction.RecoverPasswordResultStatus>(resultReceiver);
            // Failed maps to RequestFailed, AccountBlocked and UnitAlreadyOnline keep their names,
            // and unknown statuses map to UnexpectedError.
            if (result != RecoverPasswordResultAction.RecoverPasswordResultStatus.Success)
            {
                throw new UserManagementException(ConvertRecoverPasswordResultStatus(result));
            }

            LogActivityTrail(unitGuid, 16246, KnownActivityTypes.RecoverUnitPassword);
        }

        /// <summary>
        /// Only reached for non-Success results, so Success has no arm; any unlisted value maps to
        /// UnexpectedError.
        /// </summary>
        private static UserManagementErrorCode ConvertChangePasswordResult(ChangePasswordResultAction.ChangePasswordResult result)
        {
            return result switch
            {
                ChangePasswordResultAction.ChangePasswordResult.Failed                  => UserManagementErrorCode.RequestFailed,
                ChangePasswordResultAction.ChangePasswordResult.Unauthorized            => UserManagementErrorCode.Unauthorized,
                ChangePasswordResultAction.ChangePasswordResult.InsufficientSecurity    => UserManagementErrorCode.NotSecure,
                ChangePasswordResultAction.ChangePasswordResult.NotSupported            => UserManagementErrorCode.NotSupported,
                ChangePasswordResultAction.ChangePasswordResult.OperationAlreadyPending => UserManagementErrorCode.OperationAlreadyPending,
                ChangePasswordResultAction.ChangePasswordResult.UnitOffline             => UserManagementErrorCode.UnitOffline,
                _                                                                       => UserManagementErrorCode.UnexpectedError
            };
        }

        /// <summary>
        /// Unlike the change-password mapping, Success has its own arm, although the caller
        /// converts only non-Success statuses.
        /// </summary>
        private static UserManagementErrorCode ConvertRecoverPasswordResultStatus(RecoverPasswordResultAction.RecoverPasswordResultStatus result)
        {
            return result switch
            {
                RecoverPasswordResultAction.RecoverPasswordResultStatus.Success         => UserManagementErrorCode.Success,
                RecoverPasswordResultAction.RecoverPasswordResultStatus.Failed          => UserManagementErrorCode.RequestFailed,
                RecoverPasswordResultAction.RecoverPasswordResultStatus.AccountBlocked  => UserManagementErrorCode.AccountBlocked,
                RecoverPasswordResultAction.RecoverPasswordResultStatus.UnitAlreadyOnline => UserManagementErrorCode.UnitAlreadyOnline,
                _                                                                       => UserManagementErrorCode.UnexpectedError
            };
        }

        private async Task<LoginPolicy> GetLoginPolicyAsync(Guid unitGuid)
        {
            // The lookup runs as an entity manager work item. A unit the entity manager does not
            // know throws UnitNotFound inside it.
            var queryResult = await Proxy.EntityManager.DoWorkItemAsync(() =>
            {
                var unitEntity = Proxy.EntityManager.GetEntity<IBOUnit>(unitGuid);
                if (unitEntity is null)
                {
                    throw new UserManagementException(UserManagementErrorCode.UnitNotFound);
                }

                return unitEntity.LoginPolicy;
            }
            ).ConfigureAwait(false);

            // A null or empty LoginPolicy string returns null without deserializing. Otherwise
            // Newtonsoft.Json reads the JSON into a LoginPolicy.
            return string.IsNullOrEmpty(queryResult) ? null : JsonConvert.DeserializeObject<LoginPolicy>(queryResult);
        }

        private IReadOnlyCollection<IPolicyRule> GetPolicyRules(CredentialPolicy credentialPolicy)
        {
            return new PolicyRulesBuilder(m_localizedStringProvider)
                .WithPolicy(credentialPolicy)
                .Build();
        }

        private void LogActivityTrail(Guid unitGuid, int descriptionResourceId, Guid activityTypeGuid)
        {
            // A missing system configuration counts as disabled, so nothing is logged.
            var isEnabled = Proxy.EntityManager.SystemConfiguration?.IsEnabledAuditLog(activityTypeGuid) ?? false;
            if (!isEnabled)
            {
                return;
            }

            // The description is the localized string for the given resource id, wrapped as the
            // single entry of the description list.
            var descriptionHelper = Proxy.EventManager.BuildDescriptionHelper(new List<string> { m_localizedStringProvider.GetString(descriptionResourceId) });
            var activityTrailInfo = Lantedor.Platform.Common.Core.Actions.ActionsHelper.BuildActivityTrailInfo(Proxy, activityTypeGuid, unitGuid, descriptionHelper);
            // No trail action is sent when the helper returns no trail info.
            if (activityTrailInfo is null)
            {
                return;
            }

            var action = Lantedor.Platform.Common.Core.Actions.ActionsHelper.CreateActionInsertActivityTrails(Proxy, activityTrailInfo);
            // The return value is ignored, so a failed trail send never fails the operation that
            // already completed.
            Proxy.EventManager.SendAction(action);
        }

        private async Task<TResult> GetRoutableActionResultAsync<TActionResult, TResult>(ActionResultReceiver<TActionResult, TResult> actionResultReceiver)
            where TActionResult : UnitRoutableActionResultBase<TResult>
        {
            using var timeoutCts = TimeProvider.Current.CreateTimedCancellationToken(s_requestTimeout);
            // The wait ends on whichever fires first: the 30-second timeout or RoleOfflineCts.
            var cts = CancellationTokenSource.CreateLinkedTokenSource(timeoutCts.Token, RoleOfflineCts.Token);
            try
            {
                return await actionResultReceiver.WaitForResultAsync(cts.Token);
            }
            catch (OperationCanceledException ex)
            {
                // Because the timeout token is checked first, a wait cancelled by both sources
                // reports Timeout. Otherwise RoleOfflineCts caused the cancellation and
                // RequestFailed is thrown.
                if (timeoutCts.Token.IsCancellationRequested)
                {
                    throw new UserManagementException("Action was canceled because it took too long", ex, UserManagementErrorCode.Timeout);
                }

                throw new UserManagementException("Action was canceled because the UnitAssistant role is unavailable.", ex, UserManagementErrorCode.RequestFailed);
            }
        }

        private void SendRoutableAction(BatchUnitRoutableActionBase action)
        {
            // A false return from SendAction becomes ProxyError, so callers never start waiting
            // for the result of an action that was not sent.
            if (!Proxy.EventManager.SendAction(action))
            {
                throw new UserManagementException($"Failed to send the {action.ActionType} action to the directory.", UserManagementErrorCode.ProxyError);
            }
        }

    }
}

/*
 * Tests how UserManagementFacade turns unit replies and proxy failures into
 * UserManagementErrorCode values. ReplyToUnitActions installs a FakeProxy Reply that answers each
 * BatchUnitRoutableActionBase with a result action carrying the request's RequestId, and returns
 * null for any other action. Respond answers request objects directly. CanSend and Entities
 * control sending and entity lookup. ErrorOf runs one call on a fresh facade, which must throw a
 * UserManagementException, and returns that exception's error code.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Lantedor.Synergis.Routables;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Unit;
using Lantedor.UnitAssistant.Security.Interface.UserManagement;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables;
using Xunit;
using ChangeResult = Lantedor.Synergis.Routables.Actions.Unit.ChangePasswordResultAction.ChangePasswordResult;
using RecoverStatus = Lantedor.Synergis.Routables.Actions.Unit.RecoverPasswordResultAction.RecoverPasswordResultStatus;

namespace ClientModules.Tests
{
    public class UserManagementFacadeTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own proxy and
        /// unit id.
        /// </summary>
        private readonly FakeProxy m_proxy = new FakeProxy();
        private readonly Guid m_unit = Guid.NewGuid();

        private void ReplyToUnitActions(Func<BatchUnitRoutableActionBase, ActionBase> reply)
        {
            m_proxy.Reply = action => action is BatchUnitRoutableActionBase unitAction ? WithRequestId(reply(unitAction), unitAction) : null;
        }

        private static Routable WithRequestId(ActionBase result, ActionBase request)
        {
            // Copies the request's RequestId onto the reply, tying each answer to the action it
            // answers.
            result.RequestId = request.RequestId;
            return result;
        }

        private async Task<UserManagementErrorCode> ErrorOf(Func<UserManagementFacade, Task> call)
        {
            using var facade = new UserManagementFacade(m_proxy);
            // Disposes the facade afterward, and fails the test if the call does not throw
            // UserManagementException.
            return (await Assert.ThrowsAsync<UserManagementException>(() => call(facade))).ErrorCode;
        }

        /// <summary>
        /// Each non-success change result maps to one error code, for example InsufficientSecurity
        /// to NotSecure and Failed to RequestFailed.
        /// </summary>
        [Theory]
        [InlineData(ChangeResult.Failed, UserManagementErrorCode.RequestFailed)]
        [InlineData(ChangeResult.Unauthorized, UserManagementErrorCode.Unauthorized)]
        [InlineData(ChangeResult.InsufficientSecurity, UserManagementErrorCode.NotSecure)]
        [InlineData(ChangeResult.NotSupported, UserManagementErrorCode.NotSupported)]
        [InlineData(ChangeResult.OperationAlreadyPending, UserManagementErrorCode.OperationAlreadyPending)]
        [InlineData(ChangeResult.UnitOffline, UserManagementErrorCode.UnitOffline)]
        public async Task GeneratedPasswordChange_MapsTheUnitResult(ChangeResult result, UserManagementErrorCode expected)
        {
            // Every unit action gets the same reply, whatever it asked.
            ReplyToUnitActions(_ => new ChangePasswordResultAction { Result = result });
            Assert.Equal(expected, await ErrorOf(f => f.ChangeActiveUserPasswordAsync(m_unit)));
        }

        [Theory]
        [InlineData(RecoverStatus.Failed, UserManagementErrorCode.RequestFailed)]
        [InlineData(RecoverStatus.AccountBlocked, UserManagementErrorCode.AccountBlocked)]
        [InlineData(RecoverStatus.UnitAlreadyOnline, UserManagementErrorCode.UnitAlreadyOnline)]
        public async Task RecoverFromBackups_MapsTheUnitStatus(RecoverStatus status, UserManagementErrorCode expected)
        {
            ReplyToUnitActions(_ => new RecoverPasswordResultAction { Result = status });
            Assert.Equal(expected, await ErrorOf(f => f.RecoverUnitFromPasswordBackupsAsync(m_unit)));
        }

        [Fact]
        public async Task GeneratedPasswordChange_SucceedsAndWritesTheActivityTrail()
        {
            // With auditing on, a successful change must also send one InsertActivityTrailsAction.
            m_proxy.AuditEnabled = true;
            ReplyToUnitActions(_ => new ChangePasswordResultAction { Result = ChangeResult.Success });
            using var facade = new UserManagementFacade(m_proxy);

            await facade.ChangeActiveUserPasswordAsync(m_unit);

            // Exactly one unit action is sent, and it targets only m_unit.
            Assert.Equal(m_unit, m_proxy.SentActions.OfType<BatchUnitRoutableActionBase>().Single().Units.Single());
            Assert.Single(m_proxy.SentActions.OfType<InsertActivityTrailsAction>());
        }

        [Fact]
        public async Task FailuresOfTheDirectory_AreProxyErrorsOrRequestFailed()
        {
            // When the proxy cannot send, the call fails as ProxyError.
            m_proxy.CanSend = false;
            Assert.Equal(UserManagementErrorCode.ProxyError, await ErrorOf(f => f.RecoverUnitFromPasswordBackupsAsync(m_unit)));

            m_proxy.CanSend = true;
            // A request whose response throws also surfaces as ProxyError, here through the
            // overload that takes a SecureString.
            m_proxy.Respond = _ => throw new InvalidOperationException();
            Assert.Equal(UserManagementErrorCode.ProxyError, await ErrorOf(f => f.ChangeActiveUserPasswordAsync(m_unit, new SecureString())));

            // A Failed status inside an otherwise normal result maps to RequestFailed.
            ReplyToUnitActions(_ => new GetPasswordChangeAttemptsResultAction { Result = new GetPasswordChangeAttemptsResult { Status = GetPasswordChangeAttemptsResult.GetPasswordChangeAttemptsResultStatus.Failed } });
            Assert.Equal(UserManagementErrorCode.RequestFailed, await ErrorOf(f => f.GetPasswordChangeAttemptsAsync(m_unit)));
        }

        [Fact]
        public async Task GivenPasswordChange_PassesTheResponseCodeOn()
        {
            // The response is NotSecure only for m_unit, so the facade is expected to throw with
            // that code.
            m_proxy.Respond = request => new ChangeActiveUserPasswordResponse(((ChangeActiveUserPasswordRequest)request).UnitGuid == m_unit ? UserManagementErrorCode.NotSecure : UserManagementErrorCode.Success);
            Assert.Equal(UserManagementErrorCode.NotSecure, await ErrorOf(f => f.ChangeActiveUserPasswordAsync(m_unit, new SecureString())));
        }

        [Fact]
        public async Task PolicyRules_ComeFromTheUnitsLoginPolicy()
        {
            // No entity has been registered yet, so the lookup fails as UnitNotFound.
            Assert.Equal(UserManagementErrorCode.UnitNotFound, await ErrorOf(f => f.GetPasswordPolicyRulesAsync(m_unit)));

            // The unit's login policy asks for at least 4 characters, with digits as the character
            // set.
            m_proxy.Entities[m_unit] = new FakeEntity { LoginPolicy = "{\"PasswordPolicy\":{\"MinimumLength\":4,\"DigitPolicy\":{\"CharacterSet\":\"0123456789\"}}}" };
            using var facade = new UserManagementFacade(m_proxy);
            var rules = await facade.GetPasswordPolicyRulesAsync(m_unit);
            // "1234" meets every rule. "123" breaks at least one, the minimum length of 4.
            Assert.True(rules.All(r => r.IsRespectedBy("1234")));
            Assert.False(rules.All(r => r.IsRespectedBy("123")));
        }
    }
}

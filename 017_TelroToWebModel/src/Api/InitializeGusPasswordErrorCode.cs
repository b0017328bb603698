/*
 * Results of a password initialization: None, an invalid Windows user, or one of three password
 * policy failures.
 */
namespace TelroTo.Web.Model.Api
{
    public enum InitializeGusPasswordErrorCode
    {
        None,

        InvalidWindowsUser,

        PasswordPolicyErrorUseDifferentPassword,

        PasswordPolicyErrorUseValidCharacters,

        PasswordPolicyErrorMinimumLength
    }
}

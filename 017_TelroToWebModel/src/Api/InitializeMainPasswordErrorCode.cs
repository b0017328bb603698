/*
 * Results of a password initialization: None, an invalid ConfigTool user, or one of three password
 * policy failures.
 */
namespace TelroTo.Web.Model.Api
{
    public enum InitializeMainPasswordErrorCode
    {
        None,

        InvalidConfigToolUser,

        PasswordPolicyErrorUseDifferentPassword,

        PasswordPolicyErrorUseValidCharacters,

        PasswordPolicyErrorMinimumLength
    }
}

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Rule of the password policy a new password breaks. The names that differ between code
    /// generations are aliases.
    /// </summary>
    public enum PasswordPolicies
    {
        None = 0,
        PasswordUsedRecently = 1,
        ReuseForbidden = PasswordUsedRecently,
        UseOfValidCharactersIsMandatory = 2,
        NonPrintableAscii = UseOfValidCharactersIsMandatory,
        MinimumLength = 3,
        MinimumLengthViolation = MinimumLength,
        LengthInsufficient = MinimumLength,
        ConfirmationDoesNotMatch = 4,
        InvalidPasswordStrenght = 5,
        FailedPasswordManagerValidationPolicy = 6,
        InvalidNewPassword = 7,
        RequireDigitOrSpecialCharacter = 8
    }
}

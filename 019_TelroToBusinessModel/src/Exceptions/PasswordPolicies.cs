namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Rule of the password policy a new password breaks. The names that differ between code
    /// generations are aliases: the v5 routes give codes 2, 3 and 4 (017's
    /// InitializeMainPasswordErrorCode) under ConfirmationDoesNotMatch, InvalidPasswordStrenght and
    /// FailedPasswordManagerValidationPolicy.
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
        ConfirmationDoesNotMatch = PasswordUsedRecently,
        InvalidPasswordStrenght = UseOfValidCharactersIsMandatory,
        FailedPasswordManagerValidationPolicy = MinimumLength,
        InvalidNewPassword = PasswordUsedRecently,
        RequireDigitOrSpecialCharacter = UseOfValidCharactersIsMandatory
    }
}

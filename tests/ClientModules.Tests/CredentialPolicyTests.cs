/*
 * Checks the credential policy builders and the password rules made from their output. Each
 * builder call returns a new builder and leaves the one it was called on unchanged. Build throws
 * InvalidOperationException for an inconsistent setup. Built policies compare and hash by value,
 * and they survive a JSON round trip inside a LoginPolicy. PolicyRulesBuilder turns a policy into
 * a list of rules, and a password is accepted only when every rule in the list returns true.
 */
using System;
using System.Linq;
using Lantedor.UnitAssistant.Interface.Provider;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule;
using Newtonsoft.Json;
using Xunit;

namespace ClientModules.Tests
{
    public class CredentialPolicyTests
    {
        [Fact]
        public void CharacterSetPolicyBuilder_RejectsMissingSetAndMinimumAboveMaximum()
        {
            // Building without a character set throws even when a minimum is given. A minimum of 3
            // above a maximum of 2 throws too, while equal bounds of 2 and 2 build.
            Assert.Throws<InvalidOperationException>(() => new CharacterSetPolicyBuilder().WithMinimumRequired(1).Build());
            Assert.Throws<InvalidOperationException>(() => new CharacterSetPolicyBuilder().WithCharacterSet("ab").WithMinimumRequired(3).WithMaximumAllowed(2).Build());
            Assert.Equal(2u, new CharacterSetPolicyBuilder().WithCharacterSet("ab").WithMinimumRequired(2).WithMaximumAllowed(2).Build().MinimumRequired);
            // Removing 'b' from "abcb" leaves "ac", so every copy of the character is dropped, not
            // only the first.
            Assert.Equal("ac", new CharacterSetPolicyBuilder().WithCharacterSet("abcb").WithoutCharacter('b').Build().CharacterSet);
        }

        [Fact]
        public void CredentialPolicyBuilder_NeedsAllFourSetsAndOrderedLengths()
        {
            // A policy that has only the lower-case set cannot be built. Lengths of 12 and 8 also
            // throw, because the minimum length may not exceed the maximum.
            Assert.Throws<InvalidOperationException>(() => new CredentialPolicyBuilder().WithDefaultLowerCasePolicy().Build());
            Assert.Throws<InvalidOperationException>(() => new CredentialPolicyBuilder().WithDefaultPolicy().WithMinimumLength(12).WithMaximumLength(8).Build());
            // The length is set before WithDefaultPolicy and is still 8 afterwards, so the default
            // call fills in the character sets without resetting lengths.
            var policy = new CredentialPolicyBuilder().WithMinimumLength(8).WithDefaultPolicy().Build();
            Assert.Equal(8u, policy.MinimumLength);
            Assert.Equal(CharacterSetPolicyBuilder.DefaultDigitCharacters, policy.DigitPolicy.CharacterSet);
        }

        [Fact]
        public void Builders_NeverChangeAnEarlierBuilder()
        {
            var digits = new CharacterSetPolicyBuilder().WithCharacterSet("0123456789");
            // WithMinimumRequired returns a new builder, so digits still builds with a null
            // minimum.
            var atLeastTwo = digits.WithMinimumRequired(2);
            Assert.Null(digits.Build().MinimumRequired);
            Assert.Equal(2u, atLeastTwo.Build().MinimumRequired);

            var defaults = new CredentialPolicyBuilder().WithDefaultPolicy();
            var longer = defaults.WithMinimumLength(10);
            Assert.Null(defaults.Build().MinimumLength);
            Assert.Equal(10u, longer.Build().MinimumLength);
        }

        [Fact]
        public void Policies_AreEqualByValue()
        {
            var a = new CredentialPolicyBuilder().WithDefaultPolicy().WithMinimumLength(8).Build();
            // The same settings given in the other call order produce an equal policy with an
            // equal hash code.
            var b = new CredentialPolicyBuilder().WithMinimumLength(8).WithDefaultPolicy().Build();
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.NotEqual(a, new CredentialPolicyBuilder().WithDefaultPolicy().WithMinimumLength(9).Build());
            // Two character-set policies from the defaults differ from each other, and
            // Equals(null) returns false rather than throwing.
            Assert.NotEqual(a.DigitPolicy, a.LowerCasePolicy);
            Assert.False(a.Equals(null));
        }

        [Fact]
        public void Policies_SurviveAJsonRoundTrip()
        {
            var policy = new CredentialPolicyBuilder().WithDefaultPolicy().WithMaximumLength(64)
                .WithDigitPolicy(new CharacterSetPolicyBuilder().WithCharacterSet("0123456789").WithMinimumRequired(1).Build()).Build();

            // The policy is serialized inside a LoginPolicy, and the PasswordPolicy read back must
            // equal it, including the digit minimum and the 64 maximum length.
            var json = JsonConvert.SerializeObject(new LoginPolicy(policy));
            Assert.Equal(policy, JsonConvert.DeserializeObject<LoginPolicy>(json).PasswordPolicy);
        }

        [Fact]
        public void PolicyRules_CheckLengthCountsAndAllowedCharacters()
        {
            var policy = new CredentialPolicyBuilder().WithDefaultPolicy().WithMinimumLength(6).WithMaximumLength(10)
                .WithUpperCasePolicy(new CharacterSetPolicyBuilder().WithCharacterSet("ABC").WithMinimumRequired(1).WithMaximumAllowed(2).Build()).Build();
            // The upper-case set is replaced by "ABC" with 1 to 2 required, and lengths run from 6
            // to 10. From this the builder yields three rules, as asserted below.
            var rules = new PolicyRulesBuilder(new PlatformLocalizedStringProvider()).WithPolicy(policy).Build();

            // One failing rule is enough to reject a password.
            bool Accepts(string password) => rules.All(r => r.IsRespectedBy(password));
            Assert.Equal(3, rules.Count);
            // abcdA1 has six characters, which is the minimum, and one upper-case letter from
            // "ABC".
            Assert.True(Accepts("abcdA1"));
            Assert.False(Accepts("abcA1"));        // too short
            Assert.False(Accepts("abcdefABC"));    // three upper-case letters
            Assert.False(Accepts("abcdeX"));       // X is in no character set
            // A null policy gives an empty rule list, on which All returns true for any password.
            Assert.Empty(new PolicyRulesBuilder(new PlatformLocalizedStringProvider()).WithPolicy(null).Build());
        }

        /// <summary>
        /// The README's example, line for line.
        /// </summary>
        [Fact]
        public void ReadmeExample_AcceptsThePassword()
        {
            // Starts from the default sets, replaces the digit set with one that needs two digits,
            // and requires 12 characters.
            var policy = new CredentialPolicyBuilder()
                .WithDefaultPolicy()
                .WithDigitPolicy(new CharacterSetPolicyBuilder().WithCharacterSet("0123456789").WithMinimumRequired(2).Build())
                .WithMinimumLength(12)
                .Build();
            var rules = new PolicyRulesBuilder(new PlatformLocalizedStringProvider()).WithPolicy(policy).Build();
            bool accepted = rules.All(rule => rule.IsRespectedBy("correct-horse-42"));   // true

            Assert.True(accepted);
            // correct-horse-4 is 15 characters long, which passes the length rule, but it has only
            // one digit, so the two-digit minimum rejects it.
            Assert.False(rules.All(rule => rule.IsRespectedBy("correct-horse-4")));
        }
    }
}

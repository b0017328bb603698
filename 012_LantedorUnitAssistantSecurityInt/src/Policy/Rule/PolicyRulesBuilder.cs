using System;
using System.Collections.Generic;
using System.Linq;

using Lantedor.UnitAssistant.Interface.Provider;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    /// <summary>
    /// Turns a credential policy into the rules a password must respect: its length bounds, the
    /// count bounds of each character set, and that every character belongs to one of the sets.
    /// Like the policy builders, each With method returns a new builder.
    /// </summary>
    public class PolicyRulesBuilder
    {
        private readonly ILocalizedStringProvider m_localizedStringProvider;
        private readonly CredentialPolicy m_credentialPolicy;

        /// <summary>
        /// The string resources of the rule texts are not known here, so the texts are English;
        /// the provider is kept for them.
        /// </summary>
        public PolicyRulesBuilder(ILocalizedStringProvider localizedStringProvider)
            : this(localizedStringProvider, null)
        {
        }

        private PolicyRulesBuilder(ILocalizedStringProvider localizedStringProvider, CredentialPolicy credentialPolicy)
        {
            Guard.ArgumentNotNull(localizedStringProvider, nameof(localizedStringProvider));
            m_localizedStringProvider = localizedStringProvider;
            m_credentialPolicy = credentialPolicy;
        }

        public PolicyRulesBuilder WithPolicy(CredentialPolicy credentialPolicy)
        {
            return new PolicyRulesBuilder(m_localizedStringProvider, credentialPolicy);
        }

        /// <summary>
        /// A null policy gives no rules.
        /// </summary>
        public IReadOnlyCollection<IPolicyRule> Build()
        {
            var rules = new List<IPolicyRule>();
            if (m_credentialPolicy is null)
            {
                return rules;
            }

            if (m_credentialPolicy.MinimumLength.HasValue || m_credentialPolicy.MaximumLength.HasValue)
            {
                rules.Add(new CountRule("characters", m_credentialPolicy.MinimumLength, m_credentialPolicy.MaximumLength, password => password.Length));
            }

            var characterSetPolicies = new[]
            {
                m_credentialPolicy.LowerCasePolicy, m_credentialPolicy.UpperCasePolicy,
                m_credentialPolicy.DigitPolicy, m_credentialPolicy.SpecialCharacterPolicy
            }.Where(p => p != null).ToList();

            foreach (var policy in characterSetPolicies.Where(p => p.MinimumRequired.HasValue || p.MaximumAllowed.HasValue))
            {
                rules.Add(new CountRule($"characters among \"{policy.CharacterSet}\"", policy.MinimumRequired, policy.MaximumAllowed,
                    password => password.Count(c => policy.CharacterSet.IndexOf(c) >= 0)));
            }

            if (characterSetPolicies.Any())
            {
                rules.Add(new AllowedCharactersRule(string.Concat(characterSetPolicies.Select(p => p.CharacterSet))));
            }

            return rules;
        }

        /// <summary>
        /// Bounds a count taken from the password; a null bound is no limit.
        /// </summary>
        private sealed class CountRule : IPolicyRule
        {
            private readonly uint? m_minimum;
            private readonly uint? m_maximum;
            private readonly Func<string, int> m_count;

            public CountRule(string counted, uint? minimum, uint? maximum, Func<string, int> count)
            {
                m_minimum = minimum;
                m_maximum = maximum;
                m_count = count;
                Description = minimum.HasValue && maximum.HasValue ? $"From {minimum} to {maximum} {counted}"
                    : minimum.HasValue ? $"At least {minimum} {counted}" : $"At most {maximum} {counted}";
            }

            public string Description { get; }

            public bool IsRespectedBy(string password)
            {
                var count = m_count(password);
                return (!m_minimum.HasValue || count >= m_minimum) && (!m_maximum.HasValue || count <= m_maximum);
            }
        }

        private sealed class AllowedCharactersRule : IPolicyRule
        {
            private readonly string m_allowedCharacters;

            public AllowedCharactersRule(string allowedCharacters)
            {
                m_allowedCharacters = allowedCharacters;
            }

            public string Description => $"Only characters among \"{m_allowedCharacters}\"";

            public bool IsRespectedBy(string password) => password.All(c => m_allowedCharacters.IndexOf(c) >= 0);
        }
    }
}

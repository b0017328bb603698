/*
 * Keeps the GUS password as a PBKDF2 hash with a random salt. The hash is read from password.json
 * through the DataStore when the store is constructed, and written back after every successful
 * Initialize or Change. Every public member takes the same lock, so callers read and change the
 * in-memory StoredPasswords one at a time. Initialize only works while no password is set. Change
 * requires the current password and refuses any recent one. Validate applies the length and
 * character rules before anything is hashed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using TelroTo.Business.Authentication.Exceptions;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Storage;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Authentication
{
    /// <summary>
    /// The GUS password, kept in the data folder as a salted hash (PBKDF2) with the hashes of the
    /// recent ones, which a new password may not repeat.
    /// </summary>
    public class PasswordStore
    {
        public const int MinimumLength = 8;

        private const string FileName = "password.json";
        /// <summary>
        /// The new password is compared with the current one and up to HistorySize - 1 older ones,
        /// so it may not repeat any of the last five.
        /// </summary>
        private const int HistorySize = 5;
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 10000;

        private readonly object _lock = new object();
        private readonly DataStore _dataStore;
        private readonly StoredPasswords _passwords;

        public PasswordStore(DataStore dataStore)
        {
            _dataStore = dataStore;
            // Loaded once; later reads use this object, and only Save writes it back to the file.
            _passwords = dataStore.Read<StoredPasswords>(FileName);
        }

        public bool IsSet
        {
            get
            {
                lock (_lock)
                {
                    return _passwords.Current != null;
                }
            }
        }

        public bool Verify(string password)
        {
            lock (_lock)
            {
                // A null password, or no password set yet, returns false without hashing anything.
                return _passwords.Current != null && password != null && Matches(_passwords.Current, password);
            }
        }

        /// <summary>
        /// Sets the first password. Throws AlreadyInitializedException once one is set, and
        /// PasswordPolicyException for a password the policy refuses.
        /// </summary>
        public void Initialize(string password)
        {
            lock (_lock)
            {
                if (_passwords.Current != null)
                {
                    throw new AlreadyInitializedException(CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET);
                }

                Validate(password);
                Save(password);
            }
        }

        /// <summary>
        /// Throws WrongPasswordException, PasswordMismatchException or PasswordPolicyException.
        /// </summary>
        public void Change(string currentPassword, string newPassword, string newPasswordRepeat)
        {
            lock (_lock)
            {
                // Verify takes _lock again; the lock is reentrant on the same thread, so this call
                // does not block.
                if (!Verify(currentPassword))
                {
                    throw new WrongPasswordException(CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD);
                }

                if (newPassword != newPasswordRepeat)
                {
                    throw new PasswordMismatchException(CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH);
                }

                Validate(newPassword);
                // Checked after the policy, so a too-short password reports the length rule.
                // Example: with Current = A and History = [B, C, D, E], any of A to E is refused.
                if (new[] { _passwords.Current }.Concat(_passwords.History).Any(recent => Matches(recent, newPassword)))
                {
                    throw new PasswordPolicyException(PasswordPolicies.PasswordUsedRecently, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD);
                }

                // The old current password goes to the front, then the list is cut to four,
                // dropping the oldest: [B, C, D, E] becomes [A, B, C, D].
                _passwords.History.Insert(0, _passwords.Current);
                _passwords.History = _passwords.History.Take(HistorySize - 1).ToList();
                Save(newPassword);
            }
        }

        /// <summary>
        /// At least <see cref="MinimumLength"/> characters, each a printable ASCII one.
        /// </summary>
        private static void Validate(string password)
        {
            if (password == null || password.Length < MinimumLength)
            {
                throw new PasswordPolicyException(PasswordPolicies.MinimumLength, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH);
            }

            // Allows 0x20 (space) through 0x7E (~); a tab, a line break or an accented letter is
            // refused.
            if (password.Any(c => c < ' ' || c > '~'))
            {
                throw new PasswordPolicyException(PasswordPolicies.UseOfValidCharactersIsMandatory, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS);
            }
        }

        private void Save(string password)
        {
            // A fresh salt on each save, so the same password gives a different stored hash each
            // time.
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            _passwords.Current = new PasswordHash { Salt = Convert.ToBase64String(salt), Hash = Convert.ToBase64String(Hash(password, salt)) };
            _dataStore.Write(FileName, _passwords);
        }

        private static bool Matches(PasswordHash stored, string password)
        {
            var expected = Convert.FromBase64String(stored.Hash);
            var actual = Hash(password, Convert.FromBase64String(stored.Salt));
            // Starts non-zero when the lengths differ, and the loop visits every byte without
            // stopping at the first difference, so the result is 0 only when every byte matches.
            var difference = expected.Length ^ actual.Length;
            for (var i = 0; i < Math.Min(expected.Length, actual.Length); i++)
            {
                difference |= expected[i] ^ actual[i];
            }

            return difference == 0;
        }

        private static byte[] Hash(string password, byte[] salt)
        {
            // Rfc2898DeriveBytes with this constructor uses HMAC-SHA1; changing Iterations,
            // HashSize or the algorithm makes every stored hash stop matching.
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return pbkdf2.GetBytes(HashSize);
            }
        }

        public class PasswordHash
        {
            public string Salt { get; set; }

            public string Hash { get; set; }
        }

        public class StoredPasswords
        {
            public PasswordHash Current { get; set; }

            /// <summary>
            /// A new instance starts with an empty list, so Concat and Insert have a list to work
            /// on.
            /// </summary>
            public List<PasswordHash> History { get; set; } = new List<PasswordHash>();
        }
    }
}

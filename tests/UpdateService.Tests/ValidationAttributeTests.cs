/*
 * Tests the web model's validation attributes directly, with no web host. NotNull is checked
 * through the DataAnnotations Validator, and AuthorizeProperty through IsAuthorized on hand-built
 * principals. The NotNull test uses one results list for two validations, so its single-result
 * assertion depends on the first, valid object adding nothing.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;

using TelroTo.Business;
using TelroTo.Web.Model.Api;
using TelroTo.Web.Model.Api.DataAnnotations;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// The rules of the web model's own attributes: NotNull on request lists and the privilege
    /// check of AuthorizeProperty.
    /// </summary>
    public class ValidationAttributeTests
    {
        /// <summary>
        /// Taken from UpdateServiceBehavior so the claims built below use exactly the claim type
        /// that constant names.
        /// </summary>
        private const string PrivilegeClaim = UpdateServiceBehavior.PrivilegeClaimType;

        [Fact]
        public void NotNullRefusesOnlyNull()
        {
            var results = new List<ValidationResult>();

            // An empty array is not null, so validation passes. The final true makes the Validator
            // check every property attribute, not only Required.
            var install = new InstallUpdates { GpackIds = new int[0] };
            Assert.True(Validator.TryValidateObject(install, new ValidationContext(install), results, true));
            var query = new ProductQuery { ProductIds = null };
            Assert.False(Validator.TryValidateObject(query, new ValidationContext(query), results, true));
            // Assert.Single on the shared list proves that the valid InstallUpdates added nothing
            // and that the null ProductIds added exactly one result.
            Assert.Equal("The ProductIds field must not be null", Assert.Single(results).ErrorMessage);
        }

        /// <summary>
        /// Rows in order: privilege names compare case-insensitively ("Api" and "api"); a different
        /// claim value fails; an unauthenticated identity fails even with a matching claim; an
        /// empty or null privilege passes an anonymous principal with no claims.
        /// </summary>
        [Theory]
        [InlineData("Api", "api", true, true)]
        [InlineData("Api", "Web", true, false)]
        [InlineData("Api", "Api", false, false)]
        [InlineData("", null, false, true)]
        [InlineData(null, null, false, true)]
        public void AuthorizePropertyWantsAnAuthenticatedMatchingPrivilege(string privilege, string granted, bool authenticated, bool expected)
        {
            var claims = granted == null ? new Claim[0] : new[] { new Claim(PrivilegeClaim, granted) };
            // A ClaimsIdentity is authenticated only when it has a non-null authentication type,
            // so null here builds an anonymous identity.
            var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, authenticated ? "Bearer" : null));

            Assert.Equal(expected, new AuthorizeProperty(privilege).IsAuthorized(principal));
        }

        [Fact]
        public void AuthorizePropertyRefusesANullPrincipal()
        {
            Assert.False(new AuthorizeProperty(null).IsAuthorized(null));
        }
    }
}

/*
 * Hides JSON properties from principals that are not allowed to see them. For each property
 * Json.NET builds, CreateProperty reads the AuthorizeProperty attributes, inherited ones included.
 * It then attaches a ShouldSerialize predicate that tests the principal given to the constructor.
 */
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using TelroTo.Web.Model.Api.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TelroTo.WebApi.Controllers.Api.ContractResolver
{
    public class AuthorizePropertyContractResolver : DefaultContractResolver
    {
        private readonly IPrincipal _principal;

        public AuthorizePropertyContractResolver(IPrincipal principal)
        {
            _principal = principal;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var jsonProperty = base.CreateProperty(member, memberSerialization);
            var authorizePropertyAttributes =
                jsonProperty.AttributeProvider.GetAttributes(typeof (AuthorizeProperty), true)
                            .OfType<AuthorizeProperty>();

            // Without any such attribute the property is always written.
            if (!authorizePropertyAttributes.Any())
            {
                jsonProperty.ShouldSerialize = instance => true;
                return jsonProperty;
            }
            // With several attributes, passing any one of them is enough; the check runs again for
            // each serialized instance.
            jsonProperty.ShouldSerialize =
                instance => authorizePropertyAttributes.Any(authorizeSerialization => authorizeSerialization.IsAuthorized(_principal));
            return jsonProperty;
        }
    }
}

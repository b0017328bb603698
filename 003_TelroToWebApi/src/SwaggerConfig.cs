using TelroTo.WebApi.Attributes;
using Swagger.Net;
using Swagger.Net.Application;
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Routing.Constraints;

namespace TelroTo.WebApi
{
    /// <summary>
    /// Configure Swagger.Net
    /// </summary>
    public class SwaggerConfig
    {
        /// <summary>
        /// Register Swagger.Net
        /// </summary>
        public static void Register()
        {
            Configure(GlobalConfiguration.Configuration);
        }

        /// <summary>
        /// Register Swagger.Net
        /// </summary>
        /// <param name="configuration"></param>
        public static void Configure(HttpConfiguration configuration)
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            configuration
                .EnableSwagger(c =>
                {
                    c.PrettyPrint();
                    c.MultipleApiVersions(ResolveVersionSupportByRouteConstraint,
                                          vc => vc.Version("v5", "GUS API"));
                    // The scheme name "oauth2" must match the key that
                    // AssignOAuth2SecurityRequirements puts in each operation's security list.
                    c.OAuth2("oauth2").Description("OAuth2 Password Grant").Flow("password").TokenUrl("/token");
                    c.IncludeAllXmlComments(thisAssembly, AppDomain.CurrentDomain.BaseDirectory);
                    // Drops the generic arity suffix and appends the type arguments, so
                    // "Ns.Page`1[[Ns.A, ...]]" becomes "Ns.PageOfNs.A".
                    c.SchemaId(t => GetSchemaId(t));
                    c.OperationFilter<AssignOAuth2SecurityRequirements>();
                    c.OperationFilter<IgnorePrefixParamsName>();
                    // Registered after IgnorePrefixParamsName, so the version parameter already
                    // carries its short name "version" when this filter looks for it.
                    c.OperationFilter<AddLatestVersion>();
                })
                .EnableSwaggerUi(c =>
                {
                    c.DocumentTitle("GUS API");
                    c.UImaxDisplayedTags(100);
                    c.UIfilter("''");
                    c.EnableDiscoveryUrlSelector();
                    c.EnableOAuth2Support("", "", "");
                });
        }

        private static string GetSchemaId(Type t)
        {
            var name = (t.IsGenericType ? t.GetGenericTypeDefinition() : t).FullName;
            name = name.Contains('`') ? name.Substring(0, name.IndexOf('`')) : name;
            return t.IsGenericType ? name + "Of" + string.Join("And", t.GetGenericArguments().Select(GetSchemaId)) : name;
        }

        /// <summary>
        /// Resolves the version support by route constraint.
        /// </summary>
        public static bool ResolveVersionSupportByRouteConstraint(ApiDescription apiDesc, string targetApiVersion)
        {
            object versionConstraint;
            // Leaves versionConstraint null when the route has no "version" constraint, so the
            // check below falls through to the template match.
            apiDesc.Route.Constraints.TryGetValue("version", out versionConstraint);

            if (versionConstraint is RegexRouteConstraint)
            {
                // Matches the requested version, e.g. "v5", against the route's own version regex,
                // ignoring case.
                return Regex.IsMatch(targetApiVersion, (versionConstraint as RegexRouteConstraint).Pattern, RegexOptions.IgnoreCase);
            }
            // A route without a regex constraint is listed under a version only when its template
            // contains that version text, ignoring case.
            return apiDesc.Route.RouteTemplate.ToLower().Contains(targetApiVersion.ToLower());
        }

        /// <summary>
        /// Set OAuth2 Security Requirements
        /// </summary>
        public class AssignOAuth2SecurityRequirements : IOperationFilter
        {
            /// <summary>
            /// Apply the security requirements to operations
            /// </summary>
            public void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription)
            {
                // Lookup for all privillage attributes on this action (method)
                var privileges = apiDescription.ActionDescriptor.GetFilterPipeline()
                    .Select(filterInfo => filterInfo.Instance)
                    .OfType<PrivilegeAuthorization>()
                    .SelectMany(attr => attr.Privilege.Split(','))
                    .Distinct();

                // Should we add OAuth2 requirement
                // 1. if any privillage on things
                if (privileges.Any())
                {
                    // Creates the list only when it is missing, so requirements added earlier for
                    // this operation are kept.
                    if (operation.security == null) operation.security = new System.Collections.Generic.List<System.Collections.Generic.IDictionary<string, System.Collections.Generic.IEnumerable<string>>>();

                    // oauth2 security
                    var oAuthRequirements = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> { { "oauth2", privileges } };

                    // add it/them
                    operation.security.Add(oAuthRequirements);
                }
            }
        }

        /// <summary>
        /// When we use URL pattern to capture version number, we can't not capture it, because XmlComments is not able to dynamically changing parameter name from: "path"
        /// here we use IOperationFilter to ignore parameters prefix, it will keep only "version"
        /// </summary>
        public class IgnorePrefixParamsName : IOperationFilter
        {
            public void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription)
            {
                if (operation.parameters != null)
                {
                    foreach (var p in operation.parameters.Where(p => p.name.Contains('.')))
                    {
                        // Keeps the last non-blank segment, e.g. "request.version" becomes
                        // "version"; a name made only of dots and blanks throws here.
                        p.name = p.name.Split('.').Last(x=>!string.IsNullOrWhiteSpace(x));
                    }
                }              
            }
        }

        /// <summary>
        /// Set version number "v5" as the latest version example by defalt in Swagger.Net UI.
        /// </summary>
        public class AddLatestVersion : IOperationFilter
        {
            public void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription)
            {
                if (operation.parameters == null)
                {
                    return;
                }

                // Only path parameters count; SingleOrDefault throws if two of them are named
                // "version".
                var versionParam = operation.parameters.SingleOrDefault(x => x.name.Equals("Version", StringComparison.InvariantCultureIgnoreCase) && x.@in == "path");
                if (versionParam != null)
                {
                    versionParam.example = "v5";
                    // only accept pattern "v5"
                    versionParam.pattern = "^(v|V)\\d+$";
                }
            }
        }
    }
}

// Stand-in for Swagger.Net's configuration (Swagger.Net is not served here): the calls of 003's SwaggerConfig,
// plain; no document or UI is served.
using System;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Description;

namespace Swagger.Net.Application
{
    public static class HttpConfigurationExtensions
    {
        /// <summary>
        /// Only runs configure on a new SwaggerDocsConfig and registers nothing on httpConfig,
        /// unlike Swagger.Net, which adds the route that serves the Swagger document here.
        /// </summary>
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            configure(new SwaggerDocsConfig());
            return new SwaggerEnabledConfiguration();
        }
    }

    public class SwaggerEnabledConfiguration
    {
        /// <summary>
        /// Only runs configure; Swagger.Net also adds the routes of the UI pages here.
        /// </summary>
        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            configure(new SwaggerUiConfig());
        }
    }

    public class SwaggerDocsConfig
    {
        public void PrettyPrint()
        {
        }

        public void MultipleApiVersions(Func<ApiDescription, string, bool> versionSupportResolver, Action<VersionInfoBuilder> configure)
        {
            configure(new VersionInfoBuilder());
        }

        public OAuth2SchemeBuilder OAuth2(string name) => new OAuth2SchemeBuilder();

        public void IncludeAllXmlComments(Assembly assembly, string xmlCommentsFolder)
        {
        }

        public void SchemaId(Func<Type, string> schemaIdStrategy)
        {
        }

        public void OperationFilter<T>()
            where T : IOperationFilter, new()
        {
        }
    }

    public class VersionInfoBuilder
    {
        public void Version(string version, string title)
        {
        }
    }

    public class OAuth2SchemeBuilder
    {
        public OAuth2SchemeBuilder Description(string description) => this;

        public OAuth2SchemeBuilder Flow(string flow) => this;

        public OAuth2SchemeBuilder TokenUrl(string tokenUrl) => this;
    }

    public class SwaggerUiConfig
    {
        public void DocumentTitle(string title)
        {
        }

        public void UImaxDisplayedTags(int maxDisplayedTags)
        {
        }

        public void UIfilter(string filter)
        {
        }

        public void EnableDiscoveryUrlSelector()
        {
        }

        public void EnableOAuth2Support(string clientId, string realm, string appName)
        {
        }
    }
}

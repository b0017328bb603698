/*
 * Registers AutoMapper conversions between Version, Guid and string, then runs the model-specific
 * configuration methods, so every map exists once the constructor returns.
 */
namespace TelroTo.Web.Proxy
{
    using System;
    using AutoMapper;
    public partial class WebProxyAutoMapperProfile : Profile
    {
        public WebProxyAutoMapperProfile()
        {
            CreateMap<Version, string>().ConvertUsing(delegate (Version version, string destination)
            {
                // A null Version maps to null instead of throwing on ToString.
                if (version == null)
                {
                    return null;
                }

                return version.ToString();
            });

            CreateMap<string, Version>().ConvertUsing(delegate (string s, Version destination)
            {
                Version result;
                // Unparseable or null strings map to null rather than throwing; "1.2" becomes
                // Version 1.2, "abc" becomes null.
                if (!Version.TryParse(s, out result))
                {
                    return null;
                }

                return result;
            });

            CreateMap<string, Guid>().ConvertUsing(delegate (string s, Guid destination)
            {
                Guid result;
                // The TryParse result is ignored, so an unparseable string yields the default Guid
                // instead of an error.
                Guid.TryParse(s, out result);
                return result;
            });

            ConfigureAuthenticationModels();
            ConfigureApiModels();
            ConfigureV2ApiModels();
            ConfigureWebModels();
        }

        #region Authentication

        private void ConfigureAuthenticationModels()
        {
            // Relies on AutoMapper's default matching of same-named properties between the V1
            // request and the core request.
            CreateMap<Model.Api.V1.Slaves.Enrollments.ClientCertificateAuthenticationRequest, Core.Models.ClientCertificateAuthenticationRequest>();
        }

        #endregion
    }
}

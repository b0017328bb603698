/*
 * Registers AutoMapper conversions between System.Version and string in both directions, plus a
 * map from the V2 controller query notification to the web model type.
 */
using System;
using AutoMapper;
using TelroTo.WebApi.Controllers.Api.V2.Queries;

namespace TelroTo.WebApi
{
    /// <summary>
    /// Mapper profile for the Web API project
    /// </summary>
    public class WebApiAutoMapperProfile : Profile
    {
        public WebApiAutoMapperProfile()
        {
            //
            // Version <-----> string
            //
            CreateMap<Version, string>().ConstructUsing(version => version != null ? version.ToString() : null);
            // Text that Version.TryParse rejects, such as null or "abc", maps to null instead of
            // throwing, while "1.2.3" maps to Version 1.2.3.
            CreateMap<string, Version>().ConstructUsing((s, context) => Version.TryParse(s, out var version) ? version : null);

            // API V2
            //
            CreateMap<Controllers.Api.V2.Queries.QueryNotification, Web.Model.Api.V2.Queries.QueryNotification>();
        }
    }
}

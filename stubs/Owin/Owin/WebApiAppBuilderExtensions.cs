// Stand-in for Microsoft.AspNet.WebApi.Owin's UseWebApi extension (not served here).
using System.Web.Http;
using System.Web.Http.Owin;

namespace Owin
{
    public static class WebApiAppBuilderExtensions
    {
        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration configuration)
        {
            return app.Use<WebApiMiddleware>(configuration);
        }
    }
}

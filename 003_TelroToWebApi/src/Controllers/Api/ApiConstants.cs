namespace TelroTo.WebApi.Controllers.Api
{
    /// <summary>
    /// LatestVersion must match the RoutePrefix regex, or redirects built from it reach no route.
    /// </summary>
    public class ApiConstants
    {
        /// <summary>
        /// Route prefix for the latest version of the Api.
        /// </summary>
        public const string LatestVersion = "v5";

        /// <summary>
        /// Route prefix with the version of the Api.
        /// </summary>
        public const string RoutePrefix = "api/{version:regex(^(v5)$)}";
    }
}

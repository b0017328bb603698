// Stand-in for RazorEngine's RazorEngine.Templating service types (RazorEngine is not served here): the template
// service that 003's HttpResponseHelper creates once and renders its views with.
using System;

namespace RazorEngine.Templating
{
    public interface IRazorEngineService
    {
        /// <summary>Renders <paramref name="templateSource"/> for <paramref name="model"/>; <paramref name="name"/> keys the template.</summary>
        string RunCompile(string templateSource, string name, Type modelType, object model);
    }

    public class RazorEngineService : IRazorEngineService
    {
        /// <summary>
        /// Puts the model's public property values in place of "@Model.Name"; the other Razor syntax is not
        /// part of this stand-in yet.
        /// </summary>
        public string RunCompile(string templateSource, string name, Type modelType, object model)
        {
            return System.Text.RegularExpressions.Regex.Replace(templateSource ?? string.Empty, @"@Model\.(\w+)", match =>
            {
                var property = (modelType ?? model?.GetType())?.GetProperty(match.Groups[1].Value);
                return property == null || model == null ? match.Value : Convert.ToString(property.GetValue(model));
            });
        }
    }

    public static class IsolatedRazorEngineService
    {
        /// <summary>
        /// The isolated service would render in the application domain that <paramref name="sandboxCreator"/> makes
        /// (code access security, which Mono does not enforce); this stand-in renders in the current one.
        /// </summary>
        public static IRazorEngineService Create(Func<AppDomain> sandboxCreator)
        {
            return new RazorEngineService();
        }
    }
}

// Stand-in for RazorEngine's RazorEngine.Templating service types (RazorEngine is not served here): the template
// service that 003's HttpResponseHelper creates once and renders its views with.
using System;
using System.Net;
using System.Text.RegularExpressions;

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
        /// Renders the Razor syntax that 003's views use: "@if (Model.Flag) { markup }" gives the markup when the flag
        /// is true (markup without braces), "@Raw(Model.Name)" the value as it is, "@Model.Name" the value HTML-encoded.
        /// </summary>
        public string RunCompile(string templateSource, string name, Type modelType, object model)
        {
            Func<Match, int, string> value = (match, group) =>
            {
                var property = (modelType ?? model?.GetType())?.GetProperty(match.Groups[group].Value);
                return property == null || model == null ? null : Convert.ToString(property.GetValue(model));
            };
            var source = Regex.Replace(templateSource ?? string.Empty, @"@if\s*\(Model\.(\w+)\)\s*\{([^{}]*)\}", match =>
                value(match, 1) == bool.TrueString ? match.Groups[2].Value : string.Empty);
            return Regex.Replace(source, @"@Raw\(Model\.(\w+)\)|@Model\.(\w+)", match => match.Groups[1].Success
                ? value(match, 1) ?? match.Value
                : value(match, 2) is string text ? WebUtility.HtmlEncode(text) : match.Value);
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

/*
 * Supplies Web API action filters. It starts from the attribute-declared filters of the base
 * provider and, for two named actions, adds a HomePageAuthorization filter built around a web
 * proxy resolved from the Unity container.
 */
namespace TelroTo.WebApi.Filters
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http;
    using System.Web.Http.Controllers;
    using System.Web.Http.Filters;

    using TelroTo.WebApi.Attributes;

    using Unity;

    public class FilterProvider :ActionDescriptorFilterProvider, IFilterProvider
    {
        private readonly IUnityContainer _container;

        public FilterProvider( IUnityContainer container)
        {
            _container = container;
        }

        public IEnumerable<FilterInfo> GetFilters(HttpConfiguration configuration, HttpActionDescriptor actionDescriptor)
        {
            var filters = base.GetFilters(configuration, actionDescriptor).ToList();

            // Matching is by action name alone, so an action with either name gets the filter in
            // any controller. The "as" cast passes null if the resolved object is not an
            // IWebProxy.
            if (actionDescriptor.ActionName == "HomeContent" || actionDescriptor.ActionName == "SettingContent")
            {
                filters.Add(new FilterInfo(new HomePageAuthorization(_container.Resolve(typeof(TelroTo.Web.Proxy.IWebProxy)) as TelroTo.Web.Proxy.IWebProxy), FilterScope.Controller));
            }

            return filters;
        }
    }
}

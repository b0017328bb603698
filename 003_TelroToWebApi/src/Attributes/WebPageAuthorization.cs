using System;

namespace TelroTo.WebApi.Attributes
{
    /// <summary>
    /// Lets a page of the web interface be served only to a caller signed in with the "Web"
    /// privilege.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class WebPageAuthorization : PrivilegeAuthorization
    {
        public WebPageAuthorization()
            : base("Web")
        {
        }
    }
}

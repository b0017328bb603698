// Stand-in for Swagger.Net's Swagger.Net.Annotations.SwaggerResponseAttribute (Swagger.Net is not served here):
// documents a status code that an action answers, and the type of its body.
using System;
using System.Net;

namespace Swagger.Net.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class SwaggerResponseAttribute : Attribute
    {
        public SwaggerResponseAttribute(HttpStatusCode statusCode)
        {
            StatusCode = (int)statusCode;
        }

        public int StatusCode { get; }

        public Type Type { get; set; }
    }
}

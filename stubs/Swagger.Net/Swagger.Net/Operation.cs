// Stand-in for Swagger.Net's document model and operation filters (Swagger.Net is not served here): the parts
// of an operation that 003's filters set (lower-case names, as in the Swagger document).
using System.Collections.Generic;
using System.Web.Http.Description;

namespace Swagger.Net
{
    public class Operation
    {
        public IList<Parameter> parameters;

        public IList<IDictionary<string, IEnumerable<string>>> security;
    }

    public class Parameter
    {
        public string name;

        public string @in;

        public object example;

        public string pattern;
    }

    public class SchemaRegistry
    {
    }

    public interface IOperationFilter
    {
        void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription);
    }
}

// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Video.FieldTemplate; the host is not shipped.
using Lantedor.Platform.Correlation;

namespace Lantedor.Sentinel.Common.DataSet.Video
{
    /// <summary>
    /// How a datum field is shown: a fixed string, a datum property, an expression or a field fetched by an extended query.
    /// </summary>
    public class FieldTemplate
    {
        private FieldTemplate(string kind, string template, FieldType fieldType)
        {
            Kind = kind;
            Template = template;
            FieldType = fieldType;
        }

        public string Kind { get; }

        public string Template { get; }

        public FieldType FieldType { get; }

        public static FieldTemplate BuildStringTemplate(string value) => new FieldTemplate("String", value, FieldType.STRING);

        public static FieldTemplate BuildPropertyTemplate(string propertyName, FieldType fieldType = FieldType.STRING) => new FieldTemplate("Property", propertyName, fieldType);

        public static FieldTemplate BuildExpressionTemplate(string expression) => new FieldTemplate("Expression", expression, FieldType.STRING);

        public static FieldTemplate BuildExtendedQueryFieldTemplate(string key, FieldType fieldType) => new FieldTemplate("ExtendedQuery", key, fieldType);
    }
}

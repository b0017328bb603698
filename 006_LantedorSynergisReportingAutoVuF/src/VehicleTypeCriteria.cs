/*
 * XML-serializable criteria holding the chosen vehicle types as one string attribute.
 * InitializeFromFields only forwards to the base implementation.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System.Xml.Serialization;

    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Fields;
    using Lantedor.Synergis.Windows.Data.Criterias;

    [XmlRoot]
    public class VehicleTypeCriteria : Criteria
    {
        /// <summary>
        /// Gets or sets the types
        /// </summary>
        [XmlAttribute]
        public string Types { get; set; }

        public VehicleTypeCriteria() : base()
        { }

        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            base.InitializeFromFields(proxy, fieldName, value, fields);
        }
    }
}

/*
 * XML-serializable criteria holding the chosen vehicle makes as one string attribute.
 * InitializeFromFields only forwards to the base implementation.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System.Xml.Serialization;

    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Fields;
    using Lantedor.Synergis.Windows.Data.Criterias;

    [XmlRoot]
    public class VehicleMakerCriteria : Criteria
    {
        /// <summary>
        /// Gets or sets the makers
        /// </summary>
        [XmlAttribute]
        public string Makers { get; set; }

        public VehicleMakerCriteria() : base()
        {
        }

        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            base.InitializeFromFields(proxy, fieldName, value, fields);
        }
    }
}

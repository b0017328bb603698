/*
 * Criteria node in a tree of criteria, combining its children by ExpressionType and OperatorType
 * and wrapping one other Criteria. Children and Criteria have no backing objects: each get
 * deserializes a new object from an XML string attribute, and each set serializes back into that
 * string. A change made to a returned object is lost unless it is assigned back, which is what
 * InitializeFromFields does. GetSummary delegates to the wrapped criteria.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;

    using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Fields;
    using Lantedor.Synergis.Windows.Data.Criterias;

    [XmlRoot]
    public class EnhancedCriteria : Criteria
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [XmlAttribute]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the expression type.
        /// </summary>
        [XmlAttribute]
        public ExpressionType ExpressionType { get; set; } = ExpressionType.Or;

        /// <summary>
        /// Gets or sets the operator type.
        /// </summary>
        [XmlAttribute]
        public FieldRangeType OperatorType { get; set; } = FieldRangeType.Contains;

        /// <summary>
        /// Gets the children.
        /// </summary>
        [XmlIgnore]
        public List<EnhancedCriteria> Children
        {
            get
            {
                // SerializedChildren must already hold XML, because a StringReader over null
                // throws. Each read returns a new list.
                using (TextReader textReader = new StringReader(SerializedChildren))
                {
                    // A new serializer is built on every read and every write.
                    var xmlSerializer = new XmlSerializer(typeof(List<EnhancedCriteria>));
                    return (List<EnhancedCriteria>)xmlSerializer.Deserialize(textReader);
                }
            }

            set
            {
                using (TextWriter stream = new StringWriter(new StringBuilder()))
                {
                    var xml = new XmlSerializer(typeof(List<EnhancedCriteria>));
                    xml.Serialize(stream, value);

                    // The stored string is a full XML document, including its declaration, kept as
                    // escaped text inside an attribute.
                    SerializedChildren = stream.ToString();
                }
            }
        }

        /// <summary>
        /// Holds the serialized Children list and is the only form of the children that gets
        /// persisted.
        /// </summary>
        [XmlAttribute("Children")]
        public string SerializedChildren { get; set; }
        [XmlIgnore]
        public Criteria Criteria
        {
            get
            {
                // Unlike Children, a missing string is handled here and gives no wrapped criteria.
                if (SerializedCriteria == null)
                {
                    return null;
                }

                using (TextReader textReader = new StringReader(SerializedCriteria))
                {
                    var xmlSerializer = new XmlSerializer(typeof(Criteria));
                    return (Criteria)xmlSerializer.Deserialize(textReader);
                }
            }

            set
            {
                using (TextWriter stream = new StringWriter(new StringBuilder()))
                {
                    var xml = new XmlSerializer(typeof(Criteria));
                    // Serializes through the Criteria base type, so the stored XML has the shape
                    // the base-type serializer writes for the given object.
                    xml.Serialize(stream, value);

                    SerializedCriteria = stream.ToString();
                }
            }
        }
        [XmlAttribute("Criteria")]
        public string SerializedCriteria { get; set; }

        public EnhancedCriteria() { }

        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // Returns null when no criteria is wrapped.
            return Criteria?.GetSummary(proxy);
        }

        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            base.InitializeFromFields(proxy, fieldName, value, fields);
            // The wrapped criteria is rebuilt from XML on each access, so it is written back
            // after it initializes.
            var criteria = Criteria;
            if (criteria != null)
            {
                criteria.InitializeFromFields(proxy, fieldName, value, fields);
                Criteria = criteria;
            }
        }

    }
}

using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Composes one or more <see cref="Criteria"/> to allow complex queries to be performed without requiring extensive code or schema modification.
    /// <para>
    /// The criteria is an abstraction which can be expanded to fit evolving query requirements by allowing other application and configuration tools to
    /// simply use the <see cref="CriteriaCollection"/> interface rather than hard code camera grid specific query methods.
    /// </para>
    /// </summary>
    [XmlRootAttribute()]
    public sealed class MlpiAdvancedSearchCriteria : Criteria
    {
        /// <summary>
        /// A value indicating whether to return records with alternate license plate removed
        /// </summary>
        [XmlAttribute]
        public bool QueryManuallyRemovedOnly { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MlpiAdvancedSearchCriteria"/> class.
        /// </summary>
        public MlpiAdvancedSearchCriteria()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MlpiAdvancedSearchCriteria"/> class.
        /// </summary>
        /// <param name="queryManuallyRemovedOnly">A value indicating whether to return records with alternate license plate removed</param>
        public MlpiAdvancedSearchCriteria(bool queryManuallyRemovedOnly)
        {
            // The flag is an XML attribute, so a serialized criterion that lacks it reads back as
            // false.
            QueryManuallyRemovedOnly = queryManuallyRemovedOnly;
        }
    }
}

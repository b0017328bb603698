// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.Criteria; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Windows.Data.Criterias
{
    /// <summary>
    /// Base of the criteria a report filter gives its query (serialized as XML with the task).
    /// </summary>
    public abstract class Criteria
    {
        /// <summary>
        /// The text that sums the criteria up for the filter's header; empty by default.
        /// </summary>
        public virtual CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            return new CriteriaSummary();
        }

        /// <summary>
        /// Sets the criteria from a field of a report row (drill-down); nothing by default.
        /// </summary>
        public virtual void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
        }
    }
}

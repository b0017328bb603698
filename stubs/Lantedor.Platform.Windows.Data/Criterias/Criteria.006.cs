// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.Criteria; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Windows.Data.Criterias
{
    public abstract partial class Criteria
    {
        /// <summary>
        /// Sets the criteria from a field of a report row (drill-down); nothing by default.
        /// </summary>
        public virtual void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
        }
    }
}

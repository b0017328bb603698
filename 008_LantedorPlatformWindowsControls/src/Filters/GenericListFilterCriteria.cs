namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.Xml.Serialization;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    ///  Used to hold Generic List filter criteria.
    /// </summary>
    public abstract class GenericListFilterCriteriaBase : Criteria
    {
        /// <summary>
        /// Gets the items list.
        /// </summary>
        public abstract IList ItemsList { get; }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public abstract void AddItem(object item);

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public abstract void RemoveItem(object item);
    }

    /// <summary>
    /// Used to hold Generic List filter criteria.
    /// </summary>
    [XmlRoot]
    public class GenericListFilterCriteria<T> : GenericListFilterCriteriaBase where T: IConvertible
    {
        /// <summary>
        /// Gets the items list.
        /// </summary>
        [XmlIgnore]
        public override IList ItemsList => Value.ToList();

        /// <summary>
        /// Gets the list.
        /// </summary>
        [XmlElement]
        public System.Collections.Generic.List<T> Value { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericListFilterCriteria{T}" /> class.
        /// </summary>
        public GenericListFilterCriteria()
        {
            Value = new System.Collections.Generic.List<T>();
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public override void AddItem(object item)
        {
            // Items of another type and duplicates are ignored silently, so Value stays a distinct
            // list of T.
            if (item is T &&
                !Value.Contains((T)item))
            {
                Value.Add((T)item);
            }
        }

        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns>CriteriaSummary.</returns>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            if (Value.Count > 0)
            {
                // A non-empty list is summarized from its own values. An empty list falls back to
                // the base summary.
                return GetSummeryFromValueNames();
            }

            return base.GetSummary(proxy);
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public override void RemoveItem(object item)
        {
            // Removes only the first match, which is enough because AddItem keeps the list free of
            // duplicates.
            if (item is T &&
                Value.Contains((T)item))
            {
                Value.Remove((T)item);
            }
        }

        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "Reviewed. Suppression is OK here.")]
        private CriteriaSummary GetSummeryFromValueNames()
        {
            var summary = new StringBuilder();

            System.Collections.Generic.IList<T> processedValues = new System.Collections.Generic.List<T>();

            foreach (var value in Value)
            {
                // Repeats are skipped, in case Value was filled directly rather than through
                // AddItem.
                if (!processedValues.Contains(value))
                {
                    processedValues.Add(value);
                    summary.AppendFormat("{0}, ", value);
                }
            }

            // Strips the trailing ", ". For example, values 1 and 2 give "1, 2, ", which becomes
            // "1, 2".
            if (summary.Length > 2)
            {
                summary = summary.Remove(summary.Length - 2, 2);
            }

            return new CriteriaSummary(null, summary.ToString());
        }
    }
}

using System.Collections.Generic;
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
    public sealed class InventoryComparisonCriteria : Criteria
    {
        /// <summary>
        /// Gets the list of actions to compare with.
        /// </summary>
        public List<MlpiAction> Actions { get; }

        /// <summary>
        /// Gets or sets the inventory number to compare with.
        /// </summary>
        [XmlAttribute]
        public short Inventory { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryComparisonCriteria"/> class.
        /// </summary>
        public InventoryComparisonCriteria()
        {
            // The parameterless constructor, which XML serialization uses, sets Inventory to -1,
            // meaning no inventory was chosen.
            Inventory = -1;
            // Actions has no setter, so XML deserialization can only fill this list and cannot
            // replace it. It therefore has to exist from construction.
            Actions = new List<MlpiAction>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryComparisonCriteria"/> class.
        /// </summary>
        /// <param name="inventory">The inventory number to compare with.</param>
        public InventoryComparisonCriteria(short inventory)
        {
            // Inventory is a short, so inventory numbers are limited to the range -32768 to 32767,
            // and -1 is also the value the default constructor sets.
            Inventory = inventory;
            Actions = new List<MlpiAction>();
        }
    }
}

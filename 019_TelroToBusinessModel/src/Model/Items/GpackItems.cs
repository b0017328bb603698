using System.Collections.Generic;

namespace TelroTo.Business.Model.Items
{
    /// <summary>
    /// The items of a gpack or of an installation run.
    /// </summary>
    public class GpackItems
    {
        private List<GpackItem> _items;

        /// <summary>
        /// Never null: reading it creates an empty list.
        /// </summary>
        public List<GpackItem> Items
        {
            get { return _items ?? (_items = new List<GpackItem>()); }
            set { _items = value; }
        }
    }
}

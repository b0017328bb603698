/*
 * Sets up an entity filter that shows and accepts only patroller entities, without checkboxes and
 * with a single selection.
 */
using System;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    internal sealed class PatrollerFilterConfig : EntityFilterConfig
    {
        #region Properties

        public override IEntityTypeCollectionData EntityTypes
        {
            get
            {
                // A new collection is built on every read, so changes made to one returned
                // collection do not carry over to later reads.
                EntityTypeCollectionData types = new EntityTypeCollectionData();
                types.Add(EntityType.Patroller);
                return types;
            }
        }

        public override bool IsCheckable
        {
            get
            {
                return false;
            }
        }

        public override IList<EntityType> SelectableEntityTypes
        {
            get
            {
                return new List<EntityType> { EntityType.Patroller };
            }
        }

        public override SelectionMode SelectionMode
        {
            get
            {
                // Single selection limits the filter to choosing one patroller at a time.
                return SelectionMode.Single;
            }
        }

        #endregion Properties
    }
}

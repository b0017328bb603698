using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents a virtual database view for member workstations.
    /// </summary>
    public sealed class EntityBrowserMemberWorkstationsVirtualView : EntityBrowserVirtualView
    {
        /// <summary>
        /// Gets or sets the member for this view.
        /// </summary>
        public IBOPrivilegedEntity Member { get; set; }

        /// <summary>
        /// Called when the search query is about to be launched
        /// </summary>
        /// <param name="query">Query to update</param>
        public override void OnBeforeSearchQueryLaunched(EntityPageQuery query)
        {
            base.OnBeforeSearchQueryLaunched(query);

            // Deleted entities and the member itself are removed from the page query, as
            // FetchCount also does, so counts and pages agree.
            query.State.StateMustBeOff(States.Deleted);
            if (Member != null)
            {
                query.ExcludedGuids.Add(Member.EntityGuid);
            }
        }

        /// <summary>
        /// Gets the maximum of records contains in this view.
        /// </summary>
        public override Int32 FetchCount()
        {
            // Without a member nothing is counted. CreatePageQuery likewise returns an unfiltered
            // empty query.
            if (Member == null)
            {
                return 0;
            }

            var query = new MemberWorkstationsPageQuery();
            query.EntityTypes.AddRange(EntityTypes);
            if (Filter != null)
            {
                if (!String.IsNullOrEmpty(Filter.TextFilter))
                {
                    query.Name = Filter.TextFilter;
                    query.NameSearchMode = StringSearchMode.Contains;
                }
                if (Filter.DataSource != null)
                {
                    // Fill Entity GUIDS
                    foreach (var guid in Filter.DataSource)
                    {
                        query.EntityGuids.Add(guid);
                    }
                }
            }
            query.State.StateMustBeOff(States.Deleted);
            query.ExcludedGuids.Add(Member.EntityGuid);

            Guid memberGuid = Member.EntityGuid;
            query.Member = memberGuid;

            // This asks only for the total. The entity list is not used here.
            query.CountOnly = true;

            var entities = new List<Guid>();
            SystemError error = null;
            int count = 0;
            Proxy.EntityManager.EntityQuery(query, ref entities, ref error, ref count);

            //The system configuration entity is counted too when its name matches the text filter
            if (Filter != null && !string.IsNullOrEmpty(Filter.TextFilter) && Proxy.EntityManager.SystemConfiguration.Name.ToLower().Contains(Filter.TextFilter.ToLower()))
            {
                count += 1;
            }

            // A negative count, such as one returned after a query error, is clamped to zero.
            if (count < 0)
            {
                count = 0;
            }
            return count;
        }

        /// <summary>
        /// Creates the query associated with this db view page
        /// </summary>
        protected override EntityPageQuery CreatePageQuery()
        {
            MemberWorkstationsPageQuery pagedQuery = new MemberWorkstationsPageQuery();

            if (Member == null)
            {
                return pagedQuery;
            }

            pagedQuery.EntityTypes.AddRange(EntityTypes);
            Guid memberGuid = Member.EntityGuid;
            pagedQuery.Member = memberGuid;
            // The page query takes every valid flag, while FetchCount leaves its query's default.
            // It also does not apply the text or data source filter.
            pagedQuery.ValidFlag = ValidFlags.All;
            pagedQuery.State.StateMustBeOff(States.Deleted);
            pagedQuery.ExcludedGuids.Add(Member.EntityGuid);
            return pagedQuery;
        }
    }
}

/*
 * Builds entity queries that load the relations the cardholder browsers need to place items in the
 * tree. PopulatePrefetchQuery adds one request per entity to a query the caller supplies, choosing
 * flags by entity type. PrefetchDependencies builds and runs its own query for direct parent
 * groups, a cardholder's credentials and a credential's cardholder. It then climbs the group
 * hierarchy one level per round trip until no further parents turn up. Both cardholder views
 * delegate their prefetch overrides here, and the async method resumes on the given dispatcher
 * before returning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;
using Dispatcher = System.Windows.Threading.Dispatcher;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Static helpers shared by the cardholder view and the cardholder partition view; hidden from
    /// editor completion.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class EntityBrowserCardholderViews
    {
        #region Prefetch

        /// <summary>
        /// Used to populate a <see cref="EntityGuidQuery"/> with the necessary information to prefetch relations on a list of <see cref="IBOEntity"/>.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="query">The query.</param>
        public static void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            // cache IBOCardholder's, IBOCardholderGroup's and IBOCredential's direct parents.
            // cache IBOCardholder's IBOCredential's children.
            foreach (var entity in entities)
            {
                // Flags stay null for every other entity type, so those entities add nothing to
                // the query.
                ValidFlags? flags = null;
                switch (entity.Type)
                {
                    // A cardholder needs its properties plus child entities (its credentials); a
                    // group only its properties; a credential only its parent reference, which is
                    // where GetParents reads its cardholder.
                    case EntityType.Cardholder:
                        flags = ValidFlags.EntityProperties | ValidFlags.ChildEntities;
                        break;
                    case EntityType.CardholderGroup:
                        flags = ValidFlags.EntityProperties;
                        break;
                    case EntityType.Credential:
                        flags = ValidFlags.ParentReference;
                        break;
                }

                if (flags != null)
                    query.AddQuery(entity.EntityGuid, entity.Type, flags.Value);
            }
        }

        /// <summary>
        /// Used to prefetch the dependencies from a list of <see cref="IBOEntity"/>
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="ct">The cancellation token.</param>
        public static async Task PrefetchDependencies(List<IBOEntity> entities, IDatastoreProxy proxy, Dispatcher dispatcher,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            //Query to cache child relations of groups
            var query = new EntityGuidQuery();
            foreach (var entity in entities)
            {
                // Each direct parent of a cardholder or group is requested as a group, with
                // children and parent reference, so the parent can hold the item and be climbed
                // further.
                if (entity.Type == EntityType.Cardholder ||
                    entity.Type == EntityType.CardholderGroup)
                {
                    foreach (Guid guid in entity.Parents)
                    {
                        query.AddQuery(guid, EntityType.CardholderGroup,
                            ValidFlags.EntityType | ValidFlags.ChildEntities | ValidFlags.ParentReference);
                    }
                    if (entity is IBOCardholder cardholder)
                    {
                        foreach (Guid guid in cardholder.Credentials)
                        {
                            // Credentials get properties and partition so they can be shown under
                            // an expanded cardholder.
                            query.AddQuery(guid, EntityType.Credential, ValidFlags.EntityProperties | ValidFlags.Partition);
                        }
                    }
                }
                else if (entity is IBOCredential credential)
                {
                    // If the guid is valid, then...
                    if (credential.Cardholder != Guid.Empty)
                        query.AddQuery(credential.Cardholder, EntityType.Cardholder, ValidFlags.ParentReference | ValidFlags.EntityType | ValidFlags.ChildEntities | ValidFlags.Partition);
                }
            }

            // An empty query skips the round trip, but the method still switches to the dispatcher
            // below.
            if (query.QueryData.Count > 0)
            {
                var result = await proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();

                // Check for multiple level groups
                var fetchedGuids = new List<Guid>(result.Results);
                // Walks group nesting upward one level per pass. Example: a cardholder in group A,
                // which is nested in group B. The first query returns A (plus any credentials,
                // which are skipped here). Pass one queries B, and pass two finds B has no parents
                // and stops.
                while (fetchedGuids.Count != 0)
                {
                    var parentsQuery = new EntityGuidQuery();
                    foreach (Guid entity in fetchedGuids)
                    {
                        // Reads from the entity manager what the preceding query just loaded;
                        // entities it cannot return are skipped.
                        var item = proxy.EntityManager.GetEntity<IBOEntity>(entity);
                        if (item != null && (item.Type == EntityType.Cardholder ||
                                             item.Type == EntityType.CardholderGroup))
                        {
                            foreach (Guid guid in item.Parents)
                            {
                                parentsQuery.AddQuery(guid, EntityType.CardholderGroup,
                                    ValidFlags.EntityType | ValidFlags.ChildEntities | ValidFlags.ParentReference);
                            }
                        }
                    }

                    // No parents left at this level, so the climb ends.
                    if (parentsQuery.QueryData.Count <= 0)
                        break;

                    var parentsResult = await proxy.EntityManager.EntityQueryAsync(parentsQuery).NoCapture();
                    ct.ThrowIfCancellationRequested();
                    // The parents just fetched become the next level to inspect.
                    fetchedGuids = parentsResult.Results;
                }
            }

            // Resumes on the caller's dispatcher so the overriding view continues on that thread.
            await TaskEx.SwitchToThread(dispatcher);
        }

        #endregion Prefetch
    }
}

using System;
using System.Data;
using System.Linq;
using Lantedor.Diagnostics;
using Lantedor.Directory.Proxy;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Reporting.AutoVu.Workspace;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Platform.Common.Workspace.Collaboration;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Reads result that lines up image rows before each merge and, when the zone or permit
    /// category column is merged, fills lot name, inventory location and permit category columns.
    /// </summary>
    public class AutoVuFederatedReadsMergeReportResult : AutoVuSupportImagesReportResult
    {
        #region Properties

        /// <summary>
        /// Passed to Data.Merge in MergeRows as its preserve-changes argument.
        /// </summary>
        public bool PreserveChanges
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// This constructor uses a null image loader factory and an empty field collection, and
        /// registers no image sets itself.
        /// </summary>
        public AutoVuFederatedReadsMergeReportResult() : base(new NullLprImageLoaderFactory(), new FieldCollection())
        {
        }

        public AutoVuFederatedReadsMergeReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields) : base(imageLoaderFactory, reportFields)
        {
            // The loader and the export manager get the same set name and columns, so a change to
            // one list belongs in the other.
            ImageLoader.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage", "LprTireImage");
            m_imageExportManager.RegisterImageSet("PlateRead1", "LprPlateImage", "LprContextImage", "LprTireImage");
        }

        #endregion Constructors

        #region Members


        /// <summary>
        /// The merging-state handler is detached only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ImageLoader.DataIsMergingChanged -= OnIsMergingChanged;
            }
            base.Dispose(disposing);
        }

        public override bool MergeResult(DataTable dt)
        {
            //we need to sync the data table with the previous rows so that the image
            //does not get flagged as changed when reassigning the rows
            if (dt != null)
            {
                AutoVuDataSet.ReadsDataTable readsDataTable = dt as AutoVuDataSet.ReadsDataTable;

                // Only typed reads tables get their image rows synchronized; other tables go
                // straight to the base merge.
                if (readsDataTable != null)
                {
                    AutoVuReportHelper.SynchronizeImagesRows(dt, readsDataTable.LprImageColumn, readsDataTable.LprThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, readsDataTable.ContextImageColumn, readsDataTable.ContextThumbnailImageColumn);
                    AutoVuReportHelper.SynchronizeImagesRows(dt, readsDataTable.OverviewOrTireImageColumn, readsDataTable.OverviewOrTireThumbnailImageColumn);
                }
                
                AutoVuReportHelper.AppendCustomColumns(readsDataTable);
            }

            return base.MergeResult(dt);
        }

        /// <summary>
        /// dataTable must be a ReadsDataTable, because the cast below throws for any other table.
        /// </summary>
        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            bool mergedThumbnails = base.MergeAssociatedColumns(dataTable, dataColumn);
            // The address merge always runs, and the result is true if either the base merge or
            // the address merge returned true.
            mergedThumbnails |= AutoVuReportHelper.MergeLprAddress(Proxy, dataTable, dataColumn);

            AutoVuDataSet.ReadsDataTable typedTable = (AutoVuDataSet.ReadsDataTable)dataTable;

            if (dataColumn.ColumnName == typedTable.ZoneIdColumn.ColumnName)
            {
                // Rows with no zone, or with a zone that no longer resolves, leave both new
                // columns empty.
                var lotNameColumn = InsertColumn(dataTable, "LotName", typeof(string));
                var locationColumn = InsertColumn(dataTable, "InventoryLocation", typeof(string));

                foreach (var row in typedTable.Rows.OfType<AutoVuDataSet.ReadsRow>())
                {
                    // no zone (polygon), nothing to validate
                    if (row.IsZoneIdNull())
                    {
                        continue;
                    }

                    var zoneGuid = row.ZoneId;

                    // get the zone
                    var zone = Proxy.EntityManager.GetEntity<IBOEntity>(zoneGuid);

                    // they could have deleted the zone (polygon)
                    if (zone == null)
                    {
                        continue;
                    }

                    // Only geofence and inventory zones fill a column, and any other entity type
                    // leaves the row untouched.
                    switch (zone)
                    {
                        // if the zone (polygon) is a geofence zone
                        case ISupportPolygons polygonSource: // ISupportPolygons = Geofence
                            {
                                // the time zone (polygon) should have a lot name
                                if (!row.IsLotIdNull())
                                {
                                    // get the lot guid
                                    var lotGuid = row.LotId;

                                    // get the corresponding lot (polygon)
                                    var lot = polygonSource.Polygons
                                        .Where(p => p.UniqueId == lotGuid)
                                        .Select(p => p.Name);

                                    // This is null when no polygon of the zone has the row's lot
                                    // id.
                                    row[lotNameColumn.Ordinal] = lot.FirstOrDefault();
                                }

                                break;
                            }
                        // if the zone (polygon) is an inventory zone
                        case IBOLprMlpiRule mlpi:
                            {
                                Lantedor.Platform.Interfaces.LicensePlateManagement.IMlpiLocation mlpiLocation;

                                // there are locations (mlpi main zones)
                                if (!row.IsLotIdNull())
                                {
                                    var locationGuid = row.LotId; // the location id is the value of the lotid column for inventory zones
                                
                                    // An inventory rule with no locations leaves the location
                                    // column empty rather than showing the rule name.
                                    if (mlpi.Locations != null && mlpi.Locations.Count > 0)
                                    {
                                        if (mlpi.Locations.TryGetLocation(locationGuid, out mlpiLocation))
                                        {
                                            row[locationColumn.Ordinal] = string.Format("{0} - {1}", mlpi.Name, mlpiLocation?.GetName()); // if got result, set location column value
                                        }
                                        else
                                        {
                                            // An unknown location still writes the rule name with
                                            // an empty suffix, so a rule named "Rule1" gives
                                            // "Rule1 - ".
                                            row[locationColumn.Ordinal] = string.Format("{0} - {1}", mlpi.Name, string.Empty); // if no result, then let the location column value to be blank
                                        }
                                    }
                                }

                                break;
                            }
                    }
                }
            }
            else if (dataColumn.ColumnName == typedTable.PermitCategoryIdColumn.ColumnName)
            {
                // The category id is copied only when the entity resolves, so a deleted category
                // leaves this column empty even though PermitCategoryId has a value.
                var categoryIdColumn = InsertColumn(dataTable, "PermitCategoryId", typeof(Guid));
                var categoryNameColumn = InsertColumn(dataTable, "PermitCategoryName", typeof(string));

                foreach (var row in typedTable.Rows.OfType<AutoVuDataSet.ReadsRow>())
                {
                    // no permit category, nothing to validate
                    if (row.IsPermitCategoryIdNull())
                    {
                        continue;
                    }

                    var categoryGuid = row.PermitCategoryId;

                    // get the permit category
                    var permitCategory = Proxy.EntityManager.GetEntity<IBOPermit>(categoryGuid);

                    // they could have deleted the category
                    if (permitCategory == null)
                    {
                        continue;
                    }
                    else
                    {
                        row[categoryIdColumn.Ordinal] = categoryGuid;
                        row[categoryNameColumn.Ordinal] = permitCategory.Name;
                    }
                }
            }

            return mergedThumbnails;
        }

        /// <summary>
        /// Merge the rows in the reporting.
        /// </summary>
        /// <param name="dt">The  table.</param>
        protected override void MergeRows(DataTable dt)
        {
            // The merging flag is true only while Data.Merge runs.
            try
            {
                m_isMergingRows = true;
                Data.Merge(dt, PreserveChanges);
            }
            finally
            {
                // The flag reset and the view invalidation run even when the merge throws.
                m_isMergingRows = false;
                // If we were loading the first page or we were loading very few rows
                // we want to make sure that the items are always sorted after we load every new data
                InvalidateDataView();
            }
        }

        /// <summary>
        /// Renames a column.
        /// </summary>
        /// <param name="dataTable">The containing  DataTable.</param>
        /// <param name="dataColumn">The column to rename.</param>
        /// <exception cref="ArgumentNullException"> if DataTable argument is null.</exception>
        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            // A null table throws, and tables that are not reads tables use the base renaming.
            if (dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            var readsDataTable = dataTable as AutoVuDataSet.ReadsDataTable;

            if (readsDataTable == null)
            {
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            AutoVuReportHelper.RenameColumn(readsDataTable, dataColumn);
        }

        #endregion Members
    }
}

using System;
using System.Data;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Column work shared by the AutoVu reads results.
    /// </summary>
    public static class AutoVuReportHelper
    {
        /// <summary>
        /// Rows that have a thumbnail but no image yet show the thumbnail as their image until the image loads.
        /// </summary>
        public static void SynchronizeImagesRows(DataTable dataTable, DataColumn imageColumn, DataColumn thumbnailColumn)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                if (row.IsNull(imageColumn) && !row.IsNull(thumbnailColumn))
                {
                    row[imageColumn] = row[thumbnailColumn];
                }
            }
        }

        /// <summary>
        /// Adds the columns the reads result shows beside the queried ones (lot name, inventory location, permit
        /// category), so every merged table has the result's columns; other tables are left as they are.
        /// </summary>
        public static void AppendCustomColumns(AutoVuDataSet.ReadsDataTable readsDataTable)
        {
            if (readsDataTable == null)
            {
                return;
            }

            AddColumn(readsDataTable, "LotName", typeof(string));
            AddColumn(readsDataTable, "InventoryLocation", typeof(string));
            AddColumn(readsDataTable, "PermitCategoryId", typeof(Guid));
            AddColumn(readsDataTable, "PermitCategoryName", typeof(string));
        }

        /// <summary>
        /// Adds the LPR unit's name beside its id column; true when the column was the LPR id column.
        /// </summary>
        public static bool MergeLprAddress(IDatastoreProxy proxy, DataTable dataTable, DataColumn dataColumn)
        {
            if (dataColumn.ColumnName != "LprId")
            {
                return false;
            }

            var nameColumn = AddColumn(dataTable, "LprName", typeof(string));
            foreach (DataRow row in dataTable.Rows)
            {
                var lpr = row.IsNull(dataColumn) ? null : proxy.EntityManager.GetEntity<IBOEntity>((Guid)row[dataColumn]);
                row[nameColumn] = (object)lpr?.Name ?? DBNull.Value;
            }

            return true;
        }

        /// <summary>
        /// Shows a reads column under its name without the metadata prefix ("MD_Vehicle_x0020_Make" shows as
        /// "Vehicle Make").
        /// </summary>
        public static void RenameColumn(AutoVuDataSet.ReadsDataTable readsDataTable, DataColumn dataColumn)
        {
            dataColumn.Caption = System.Xml.XmlConvert.DecodeName(dataColumn.ColumnName.StartsWith("MD_", StringComparison.Ordinal) ? dataColumn.ColumnName.Substring(3) : dataColumn.ColumnName);
        }

        private static DataColumn AddColumn(DataTable dataTable, string columnName, Type type)
        {
            return dataTable.Columns[columnName] ?? dataTable.Columns.Add(columnName, type);
        }
    }
}

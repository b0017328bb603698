// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters namespace (expression
// types and the query's filter manager); the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    /// <summary>
    /// How criteria of an enhanced search are joined.
    /// </summary>
    public enum ExpressionType
    {
        Or
    }

    public static class ReportQueryFilters
    {
        /// <summary>
        /// How the values of one query filter are joined.
        /// </summary>
        public enum ExpressionType
        {
            OrExpression
        }
    }

    /// <summary>
    /// One filter of a reads query: the field filtered on, its value and how it is compared.
    /// </summary>
    public class ReportQueryFilter
    {
        public ReportQueryFilter(Enum filter, object value, ReportQueryFilters.ExpressionType expressionType, FieldRangeType rangeType)
        {
            Filter = filter;
            Value = value;
            ExpressionType = expressionType;
            RangeType = rangeType;
        }

        public Enum Filter { get; }

        public object Value { get; }

        public ReportQueryFilters.ExpressionType ExpressionType { get; }

        public FieldRangeType RangeType { get; }
    }

    /// <summary>
    /// The filters of a reads query, in the order they were added.
    /// </summary>
    public class ReportQueryFilterManager
    {
        public List<ReportQueryFilter> Filters { get; } = new List<ReportQueryFilter>();

        public void AddOrUpdateFilter(Enum filter, object value, ReportQueryFilters.ExpressionType expressionType, FieldRangeType rangeType)
        {
            Filters.Add(new ReportQueryFilter(filter, value, expressionType, rangeType));
        }
    }
}

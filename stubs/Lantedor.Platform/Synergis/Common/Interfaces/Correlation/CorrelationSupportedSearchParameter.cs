// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Correlation.CorrelationSupportedSearchParameter; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Correlation.Helpers;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Correlation
{
    /// <summary>
    /// A search parameter a correlation data source offers.
    /// </summary>
    public class CorrelationSupportedSearchParameter
    {
        private CorrelationSupportedSearchParameter(string fieldName, string displayName, bool required)
        {
            FieldName = fieldName;
            DisplayName = displayName;
            Required = required;
        }

        public string FieldName { get; }

        public string DisplayName { get; }

        public bool Required { get; }

        public string[] Values { get; private set; }

        public List<EntityType> EntityTypes { get; private set; }

        public int? Minimum { get; private set; }

        public int? Maximum { get; private set; }

        public ParameterComparison[] Comparisons { get; private set; }

        public static CorrelationSupportedSearchParameter BuildCategorical(string fieldName, string[] values, string displayName, bool required)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, required) { Values = values };

        public static CorrelationSupportedSearchParameter BuildEntity(string fieldName, string displayName, bool required, List<EntityType> entityTypes, Guid? requiredById = null)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, required) { EntityTypes = entityTypes };

        public static CorrelationSupportedSearchParameter BuildInt(string fieldName, string displayName, bool required, int minimum, int maximum)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, required) { Minimum = minimum, Maximum = maximum };

        public static CorrelationSupportedSearchParameter BuildString(string fieldName, string displayName, bool required)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, required);

        public CorrelationSupportedSearchParameter WithComparisons(params ParameterComparison[] comparisons)
        {
            Comparisons = comparisons;
            return this;
        }
    }
}

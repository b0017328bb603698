using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Base of a group of settings. A group's leaf properties are stored flat, each under its own
    /// property name, and a property whose type derives from Settings is a nested group.
    /// </summary>
    public abstract class Settings
    {
        /// <summary>
        /// Writes every leaf property, nested groups included, as an invariant string.
        /// </summary>
        internal void WriteTo(IDictionary<string, string> values)
        {
            foreach (var property in GetType().GetProperties())
            {
                var value = property.GetValue(this);
                if (value is Settings group)
                {
                    group.WriteTo(values);
                }
                else
                {
                    values[property.Name] = TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value);
                }
            }
        }

        /// <summary>
        /// Reads the leaf properties found in the values; the others keep their current value.
        /// </summary>
        internal void ReadFrom(IDictionary<string, string> values)
        {
            foreach (var property in GetType().GetProperties())
            {
                if (typeof(Settings).IsAssignableFrom(property.PropertyType))
                {
                    ((Settings)property.GetValue(this)).ReadFrom(values);
                }
                else if (values.TryGetValue(property.Name, out var text))
                {
                    property.SetValue(this, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text));
                }
            }
        }
    }
}

/*
 * Immutable widget category: id, name and priority are set once in the constructor and exposed
 * read-only.
 */
using System;
using Lantedor.Platform.Interfaces;

namespace Lantedor.Platform.Windows.Controls
{
    public class WidgetCategory : IWidgetCategory
    {
        public string Name { get; }
        public Guid Id { get; }
        public int Priority { get; }

        public WidgetCategory(Guid id, string name, int priority)
        {
            Id = id;
            Name = name;
            Priority = priority;
        }
    }
}

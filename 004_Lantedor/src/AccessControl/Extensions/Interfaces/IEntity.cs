using System;

namespace Lantedor.AccessControl.Extensions.Interfaces
{
    /// <summary>
    /// Generic interface representing an entity in the system. 
    /// </summary>
    public interface IEntity
    {
        /// <summary>
        /// EntityGuid uniquely identifies a given entity in the global configuration system.
        /// </summary>
        Guid EntityGuid { get; }  
    }
    
    /// <summary>
    /// Hierarchy entity is a container for other entities. Contract for safe access of hierarchy component.
    /// </summary>
    public interface IEntityInHierarchy : IEntity
    {
        /// <summary>
        /// Returns all the entities (users and credentials) that belongs directly and indirectly to the current entity.
        /// </summary>
        System.Collections.Generic.IEnumerable<Guid> Members { get; }

        /// <summary>
        /// Returns only the entities that directly belongs to the current entity.
        /// </summary>
        System.Collections.Generic.IEnumerable<Guid> DirectMembers { get; }
    }
}

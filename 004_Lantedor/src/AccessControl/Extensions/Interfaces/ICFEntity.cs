/*
 * Extends IEntity with a string lookup of a CustomField's value.
 */
namespace Lantedor.AccessControl.Extensions.Interfaces
{
    public interface ICFEntity : IEntity
    {
        string TryGetCustomFieldValue(CustomField field);
    }
}

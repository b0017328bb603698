namespace Lantedor.UnitAssistant.Interface.Persistence
{
    /// <summary>
    /// A record the Unit Assistant persists: it can copy itself and tell whether another record
    /// has the same identity.
    /// </summary>
    public interface IPersistedModel<T>
    {
        T Clone();

        bool IsSameId(T other);
    }
}

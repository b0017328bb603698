namespace Lantedor.AccessControl.Extensions.Interfaces
{
    /// <summary>
    /// Marks a descriptor of a Talrorix unit, which carries a Talrorix version.
    /// </summary>
    public interface IHasTalrorixVersion
    {
    }
}

/*
 * Declares a contract for types exposing one read-only Href string.
 */
namespace Lantedor.AccessControl.Extensions.Talrorix
{
    public interface IPointable
    {
        string Href { get; }
    }
}

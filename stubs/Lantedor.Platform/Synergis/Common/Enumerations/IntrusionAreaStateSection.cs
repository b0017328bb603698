// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.IntrusionAreaStateSection; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The configuration section of an intrusion area state.
    /// </summary>
    public enum IntrusionAreaStateSection
    {
        Unknown
    }
}

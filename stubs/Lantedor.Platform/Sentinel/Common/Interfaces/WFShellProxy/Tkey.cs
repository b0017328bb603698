// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.WFShellProxy.Tkey; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.WFShellProxy
{
    /// <summary>
    /// Named keys of the language tables (TLanguage.GetString).
    /// </summary>
    public enum Tkey
    {
        Entity_None
    }
}

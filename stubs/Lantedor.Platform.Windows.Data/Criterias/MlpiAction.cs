// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.MlpiAction; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Criterias
{
    /// <summary>
    /// An action taken on a plate of a plate inventory.
    /// </summary>
    public enum MlpiAction
    {
    }
}

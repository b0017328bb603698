// Stand-in for the host's Lantedor.Platform.Windows.Data.Interfaces.Wizards.IAddEntityWizardStateMachine; the host is not shipped.
using Lantedor.Windows.Controls.Wizards;

namespace Lantedor.Platform.Windows.Data.Interfaces.Wizards
{
    /// <summary>
    /// A wizard that creates an entity.
    /// </summary>
    public interface IAddEntityWizardStateMachine : IWizardStateMachine
    {
    }
}

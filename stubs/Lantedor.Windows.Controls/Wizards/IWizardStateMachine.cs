// Stand-in for the host's Lantedor.Windows.Controls.Wizards.IWizardStateMachine; the host is not shipped.
namespace Lantedor.Windows.Controls.Wizards
{
    /// <summary>
    /// The steps of a wizard.
    /// </summary>
    public interface IWizardStateMachine
    {
    }
}

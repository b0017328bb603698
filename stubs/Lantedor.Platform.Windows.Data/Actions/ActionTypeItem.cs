// Stand-in for the host's Lantedor.Synergis.Windows.Data.Actions.ActionTypeItem; the host is not shipped.
using System;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;

namespace Lantedor.Synergis.Windows.Data.Actions
{
    /// <summary>
    /// An action type offered in the list of actions.
    /// </summary>
    public class ActionTypeItem
    {
        public ActionTypeItem(ActionTypeDescriptor descriptor)
        {
            ActionType = descriptor.ActionType;
            CustomActionType = descriptor.CustomActionType;
            Name = descriptor.ActionType.ToString();
        }

        /// <summary>
        /// A custom action type, by its id, name and icon.
        /// </summary>
        public ActionTypeItem(Guid customActionType, string name, ImageSource icon)
        {
            ActionType = ActionType.CustomAction;
            CustomActionType = customActionType;
            Name = name;
            Icon = icon;
        }

        public ActionType ActionType { get; set; }

        public Guid CustomActionType { get; set; }

        public string Name { get; set; }

        public ImageSource Icon { get; set; }

        public bool IsActive { get; set; } = true;
    }
}

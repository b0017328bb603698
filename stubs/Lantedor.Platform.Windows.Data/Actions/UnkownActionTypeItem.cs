// Stand-in for the host's Lantedor.Synergis.Windows.Data.Actions.UnkownActionTypeItem; the host is not shipped.
using System.Windows.Media;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Windows.Data.Actions
{
    /// <summary>
    /// The item of a loaded custom action whose type is not in the list of actions.
    /// </summary>
    public class UnkownActionTypeItem : ActionTypeItem
    {
        public UnkownActionTypeItem(CustomAction action, IDatastoreProxy proxy)
            : base(action.CustomActionType, action.CustomActionType.ToString(), null)
        {
            ActionType = action.ActionType;
        }

        public ImageSource Icon { get; set; }
    }
}

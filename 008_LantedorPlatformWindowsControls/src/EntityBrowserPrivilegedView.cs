using Lantedor.Synergis.Common.Enumerations;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Platform.Windows.Controls;

public abstract class EntityBrowserPrivilegedView : EntityBrowserHierarchicalView
{
      private readonly List<Privilege> m_privileges = [];

      /// <summary>
      /// Applies a privilege on browser items. Items not having this privilege are unselectable.
      /// </summary>
      /// <param name="privileges">The privileges to apply</param>
      public void ApplyPrivilegeOnSelectableItems(params Privilege[] privileges)
      {
            Guard.NotNull(Proxy, nameof(Proxy));

            // Remove None from considered privileges if they are actually considered.
            // Users cannot be queried with Privilege.None, so we ignore this case.
            m_privileges.Clear();
            // A null or empty argument clears the list, which makes every item selectable again,
            // as far as this class decides.
            if (privileges != null && privileges.Length > 0)
                  m_privileges.AddRange(privileges.Where(x => x != Privilege.None));

            // Update items in the browser.
            if (Presenter != null)
            {
                  // Items already shown are updated straight away; checkability always follows
                  // selectability.
                  foreach (var item in Items)
                  {
                        item.IsSelectable = IsSelectable(item);
                        item.IsCheckable = item.IsSelectable;
                  }
            }
      }

      public override bool IsSelectable(BrowserItem item)
      {
            // We are selectable by default.
            var result = true;

            // Check is selectable item if a privilege is assigned.
            if (m_privileges.Any() && item.Entity != null)
            {
                  // Reevaluate answer.
                  result = false;

                  // Check if this entity validates a privilege.
                  foreach (var privilege in m_privileges)
                  {
                        // Holding any one of the privileges is enough; the loop stops at the first
                        // match.
                        if (item.Entity.LoggedOnUserHasPrivilege(privilege))
                        {
                              result = true;
                              break;
                        }
                  }
            }

            // The base rule still applies, so a privilege can only narrow what is selectable,
            // never widen it.
            return result && base.IsSelectable(item);
      }
}

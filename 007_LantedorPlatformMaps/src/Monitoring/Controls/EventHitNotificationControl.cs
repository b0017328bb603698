/*
 * Event notification variant whose background comes from the LPR rule named in the event. It uses
 * the rule's color when the rule entity supports ISupportColor, and otherwise falls back to the
 * event's EventColor string.
 */
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Monitoring.Controls
{
    public class EventHitNotificationControl : EventNotificationControl
    {
        protected override SolidColorBrush GetBackgroundColor()
        {
            SolidColorBrush backroundColor = null;
            if (Event.Fields.Contains("LprRuleGuid") && Event.Fields.Contains("LprRuleGuid"))
            {
                var guid = (Guid)Event.Fields["LprRuleGuid"];
                if (guid != Guid.Empty)
                {
                    // Needs Initialize to have set Workspace; an entity without ISupportColor
                    // yields null and drops to the fallback.
                    var lprRule = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(guid) as ISupportColor;
                    if (lprRule != null)
                    {
                        backroundColor = new SolidColorBrush(lprRule.Color);
                    }
                }
            }

            if (backroundColor == null && !string.IsNullOrEmpty((string)Event.Fields["EventColor"]))
            {
                // BrushConverter parses WPF color strings such as "#FF0000" or "Red".
                backroundColor = (SolidColorBrush)new BrushConverter().ConvertFrom(Event.Fields["EventColor"]);
            }

            return backroundColor;
        }
    }
}

// Stand-in for the host's Lantedor.Platform.Windows.Controls.ContextualActions.ConfigurationContextualActionContext; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.ContextualActions;
using Platform.Interfaces.UI.Pages;

namespace Lantedor.Platform.Windows.Controls.ContextualActions
{
    /// <summary>
    /// The context of the contextual actions asked for from a page of the configuration tool.
    /// </summary>
    public class ConfigurationContextualActionContext : ContextualActionContext
    {
        public ConfigurationContextualActionContext(object specificPage, IConfigurationPage page, IList<Guid> selection)
        {
            SpecificPage = specificPage;
            Page = page;
            Selection = selection;
        }

        public object SpecificPage { get; }

        public IConfigurationPage Page { get; }

        public IList<Guid> Selection { get; }
    }
}

// Stand-in for the host's Lantedor.Platform.Windows.Controls.Designer; the host is not shipped.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Tools;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A design surface (the content) with a toolbar and a set of tools, one of them selected.
    /// </summary>
    [ContentProperty("Surface")]
    public class Designer : UserControl, IDisposable
    {
        DesignerTool m_selectedTool;

        public Collection<FrameworkElement> ToolbarItems { get; } = new Collection<FrameworkElement>();

        public Collection<DesignerTool> Tools { get; } = new Collection<DesignerTool>();

        public object Surface
        {
            get { return Content; }
            set { Content = value; }
        }

        public IWorkspace Workspace { get; private set; }

        public DesignerTool SelectedTool
        {
            get { return m_selectedTool; }
            set
            {
                m_selectedTool = value;
                OnSelectedToolChanged();
            }
        }

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void OnSelectedToolChanged()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposing)
        {
        }
    }
}

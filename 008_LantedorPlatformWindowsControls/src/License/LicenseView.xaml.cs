namespace Lantedor.Platform.Windows.Controls.License
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using Lantedor.Epsilon.Common.Interfaces.Workspace;

	/// <summary>
	/// Interaction logic for LicenseView.xaml
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	public partial class LicenseView : UserControl, ICompositeLicenceView, IDisposable
	{
		#region Attributes

		bool m_disposed;

		#endregion Attributes

		#region Accessors
		public LicenseAutoVuPage LicenseAutoVuPage { get; } = new LicenseAutoVuPage();

		public LicenseCertificates LicenseCertificatesPage { get; } = new LicenseCertificates();

		public List<LicenseCustomPage> LicenseCustomPages { get; }

		public LicenseMobile LicenseMobilePage { get; } = new LicenseMobile();

		public LicenseOmnicastPage LicenseOmnicastPage { get; } = new LicenseOmnicastPage();

		public LicenseOverviewPage LicenseOverviewPage { get; } = new LicenseOverviewPage();

		public LicensePurchaseOrderPage LicensePurchaseOrderPage { get; } = new LicensePurchaseOrderPage();

		public LicenseSecurityCenterPage LicenseSecurityCenterPage { get; } = new LicenseSecurityCenterPage();

		public LicensePlanManagerPage LicensePlanManagerPage { get; } = new LicensePlanManagerPage();

		public LicenseSynergisPage LicenseSynergisPage { get; } = new LicenseSynergisPage();

		public LicenseMissionControlPage LicenseMissionControlPage { get; } = new LicenseMissionControlPage();

		public LicenseCommunicationsPage LicenseCommunicationsPage { get; } = new LicenseCommunicationsPage();
		
		/// <summary>
		/// Reference to the View Presenter.
		/// </summary>
		public LicenseViewPresenter Presenter { get; } = new LicenseViewPresenter();

		/// <summary>
		/// Gets or sets the index of the selected tab.
		/// </summary>
		public int SelectedIndex
		{
			get => m_segmentControl.SelectedIndex;
			set => m_segmentControl.SelectedIndex = value;
		}

		/// <summary>
		/// Gets the workspace.
		/// </summary>
		public IWorkspace Workspace { get; private set; }

		#endregion Accessors

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseView"/> class.
		/// </summary>
		public LicenseView()
		{
			// The custom page list is created only when the presenter allows custom pages;
			// otherwise LicenseCustomPages stays null.
			if (Presenter.DisplayCustomPage)
			{
				LicenseCustomPages = new List<LicenseCustomPage>();
			}

			// The view is handed to the presenter before InitializeComponent, so the presenter can
			// prepare the pages before the XAML tabs are built.
			Presenter.InitializeView(this);

			InitializeComponent();
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or
		/// resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			// Finalization is suppressed because the object has already been disposed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This function is called when the button to copy a license entry is pressed.
		/// </summary>
		/// <param name="sender">Button copy a license entry.</param>
		/// <param name="e">RoutedEventArgs</param>
		void OnButtonCopyValidationKey( object sender, RoutedEventArgs e )
		{
			Presenter.CopyValidationKey();
		}

		/// <summary>
		/// This function is called when the button to open a saved license entry is pressed.
		/// </summary>
		/// <param name="sender">Button open license entry.</param>
		/// <param name="e">RoutedEventArgs</param>
		void OnButtonOpenLicense(object sender, RoutedEventArgs e)
		{
			this.Presenter.OpenLicense();
		}

		/// <summary>
		/// This function is called when the button to paste a license entry is pressed.
		/// </summary>
		/// <param name="sender">Button paste license entry.</param>
		/// <param name="e">RoutedEventArgs</param>
		void OnButtonPasteLicense( object sender, RoutedEventArgs e )
		{
			this.Presenter.PasteLicense();
		}

		/// <summary>
		/// This function is called when the button to save a license entry is pressed.
		/// </summary>
		/// <param name="sender">Button save license entry.</param>
		/// <param name="e">RoutedEventArgs</param>
		void OnButtonSaveValidationKey(object sender, RoutedEventArgs e)
		{
			this.Presenter.SaveValidationKey();
		}

		/// <summary>
		/// This function performs the initializations needed by the main view
		/// </summary>
		/// <param name="workspace">Workspace interface</param>
		public void Initialize(IWorkspace workspace)
		{
			// A null workspace is rejected before any page receives it.
			Guard.ArgumentNotNull(workspace, nameof(workspace));
			Workspace = workspace;

			// Each page is initialised with the same workspace. The certificates and purchase
			// order pages are not initialised here.
			LicenseAutoVuPage.Initialize(Workspace);
			LicenseOmnicastPage.Initialize(Workspace);
			LicenseOverviewPage.Initialize(Workspace);
			LicenseSecurityCenterPage.Initialize(Workspace);
			LicensePlanManagerPage.Initialize(Workspace);
			LicenseSynergisPage.Initialize(Workspace);
			LicenseMissionControlPage.Initialize(Workspace);
			LicenseMobilePage.Initialize(Workspace);
			LicenseCommunicationsPage.Initialize(Workspace);

			// The list is walked under the same DisplayCustomPage check that created it, which
			// keeps the loop away from a null list.
			if (Presenter.DisplayCustomPage)
			{
				foreach (var customPage in LicenseCustomPages)
				{
					customPage.Initialize(Workspace);
				}
			}
		}

		/// <summary>
		/// Protected implementation of Dispose
		/// </summary>
		/// <param name="disposing">true if resources should be disposed, false if not</param>
		protected void Dispose(bool disposing)
		{
			// There is nothing to release yet; this method only records that Dispose has run.
			if (!m_disposed)
			{
			}
			m_disposed = true;
		}

		#endregion Methods
	}
}

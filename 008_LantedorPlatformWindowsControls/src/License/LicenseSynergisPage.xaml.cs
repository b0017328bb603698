namespace Lantedor.Platform.Windows.Controls.License
{
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using Lantedor.Sentinel.Resources;


	/// <summary>
	/// Interaction logic for LicenseSynergisPage.xaml
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	public partial class LicenseSynergisPage : OptionsLicensePage
	{
		#region Constructors

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public LicenseSynergisPage()
		{
			// The presenter has to exist before InitializeComponent, so that the XAML and its
			// bindings find it when they load.
			PreInitializeComponent();
			InitializeComponent();
		}

		#endregion Constructors


		#region PreInitializeComponent

		/// <summary>
		/// Initialize the variables of the presenter.
		/// </summary>
		private void PreInitializeComponent()
		{
			Presenter = new LicenseSynergisPagePresenter();
		}
		#endregion PreInitializeComponent

	}
}

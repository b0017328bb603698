/*
 * Builds the Synergis page of the license view in the same way as the SecurityCenter presenter.
 * The constructor sets the icon, the localized name and the Synergis license category.
 * SetLicenseOptions fills a local LicenseOptionList from ITLicenseInfo and appends it to the
 * inherited LicenseList, sorted by Name. Cardholders appear twice, once as a yes/no entry and once
 * as a count. Three entries build their labels from one shared format string with a different name
 * inserted.
 */
namespace Lantedor.Platform.Windows.Controls.License
{
	using System.Linq;
	using System.Reflection;
	using Lantedor.Platform.Interfaces.License;
	using Lantedor.Sentinel.Common.Enumerations;
	using Lantedor.Sentinel.Common.Interfaces.License;
	using Lantedor.Sentinel.Resources;
	using Lantedor.Synergis.Common;


	/// <summary>
	/// Represents the variables of the Synergis page.
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	public class LicenseSynergisPagePresenter : OptionsLicensePagePresenter
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseSynergisPagePresenter"/> class.
		/// </summary>
		public LicenseSynergisPagePresenter()
		{
			Icon = ImageProvider.GetImageSource((Images.BrandImage)9);
			Name = TLanguage.GetString(4633);
			// Guids.LicenseCategory_Synergis is the value that separates this presenter's category
			// from the SecurityCenter one.
			CustomLicenseCategory = Guids.LicenseCategory_Synergis;
		}

		#endregion Constructors


		#region Methods

		/// <summary>
		/// Set the license options.
		/// </summary>
		/// <param name="licenseInfo">The license info.</param>
		protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
		{
			// The list is rebuilt on every call, and only the sorted result is copied into
			// LicenseList.
			var licenseOptions = new LicenseOptionList();

			// Add license options.
			licenseOptions.AddLicenseInfo(LicenseItem.Cardholder, TLanguage.GetString(8572), licenseInfo.iNumOfCardholders > 0, ImageProvider.GetImageSource((Images.SmallImage)409));
			licenseOptions.AddLicenseInfo(LicenseItem.CSVImport, TLanguage.GetString(1932), licenseInfo.fCSVImport, ImageProvider.GetImageSource((Images.SmallImage)264));
			// Antipassback, MaxOccupancy and PeopleCount share one image, so only their labels
			// distinguish them.
			licenseOptions.AddLicenseInfo(LicenseItem.Antipassback, TLanguage.GetString(1361), licenseInfo.fAntipassback, ImageProvider.GetImageSource((Images.SmallImage)26));
			licenseOptions.AddLicenseInfo(LicenseItem.MaxOccupancy, TLanguage.GetString(14303), licenseInfo.fMaxOccupancy, ImageProvider.GetImageSource((Images.SmallImage)26));
			licenseOptions.AddLicenseInfo(LicenseItem.SynergisIX, TLanguage.GetString(14744), licenseInfo.fSynergisIX, ImageProvider.GetImageSource((Images.SmallImage)275));
			licenseOptions.AddLicenseInfo(LicenseItem.PeopleCount, TLanguage.GetString(1366), licenseInfo.fPeopleCounting, ImageProvider.GetImageSource((Images.SmallImage)26));
			licenseOptions.AddLicenseInfo(LicenseItem.Badge, TLanguage.GetString(2184), licenseInfo.fBadge, ImageProvider.GetImageSource((Images.SmallImage)40));
			licenseOptions.AddLicenseInfo(LicenseItem.USBReader, TLanguage.GetString(2396), licenseInfo.fUSBReader, ImageProvider.GetImageSource((Images.SmallImage)619));
			// SmartCardEncoding reuses the Badge image.
			licenseOptions.AddLicenseInfo(LicenseItem.SmartCardEncoding, TLanguage.GetString(13463), licenseInfo.SmartCardEncoding, ImageProvider.GetImageSource((Images.SmallImage)40));
			licenseOptions.AddLicenseInfo(LicenseItem.Visitors, TLanguage.GetString(4513), licenseInfo.fVisitors, ImageProvider.GetImageSource((Images.SmallImage)638));
			// This is the second entry keyed LicenseItem.Cardholder. The earlier one turns
			// iNumOfCardholders into a flag, where 0 gives false and 5 gives true. This one passes
			// the count itself, under a different label string.
			licenseOptions.AddLicenseInfo(LicenseItem.Cardholder, TLanguage.GetString(1356), licenseInfo.iNumOfCardholders, ImageProvider.GetImageSource((Images.SmallImage)69));
			licenseOptions.AddLicenseInfo(LicenseItem.Reader, TLanguage.GetString(425), licenseInfo.iNumOfReaders, ImageProvider.GetImageSource((Images.SmallImage)416));
			// The label is a shared format string with a trademark name filled in. The next two
			// entries reuse the same format with localized names, so changing that format string
			// changes all three labels.
			licenseOptions.AddLicenseInfo(LicenseItem.AccessManager, string.Format(TLanguage.GetString(1358), TTrademark.GetString(27)), licenseInfo.iNumOfController, ImageProvider.GetImageSource((Images.SmallImage)507));
			licenseOptions.AddLicenseInfo(LicenseItem.MobileCredentialManager, string.Format(TLanguage.GetString(1358), TLanguage.GetString(16862)), licenseInfo.iNumOfMobileCredManager, ImageProvider.GetImageSource((Images.SmallImage)106));
			licenseOptions.AddLicenseInfo(LicenseItem.EntitySynchronizers, string.Format(TLanguage.GetString(1358), TLanguage.GetString(7848)), licenseInfo.EntitySyncronizers, ImageProvider.GetImageSource((Images.SmallImage)244));
			// DesfireConfiguration uses the same image as the mobile credential manager entry.
			licenseOptions.AddLicenseInfo(LicenseItem.DesfireConfiguration, TLanguage.GetString(14965), licenseInfo.DesfireConfiguration, ImageProvider.GetImageSource((Images.SmallImage)106));

			// Add to UI.
			foreach (var licenseOption in licenseOptions.OrderBy(i => i.Name))
			{
				// Sorting by Name places all entries, including both cardholder entries, by their
				// localized labels rather than in the order written above.
				LicenseList.Add(licenseOption);
			}
		}

		#endregion Methods
	}
}

/*
 * Builds the SecurityCenter page of the license view from the license data. The constructor sets
 * the icon, the localized name and the SecurityCenter license category on the inherited presenter
 * members. The SetLicenseOptions override turns an ITLicenseInfo into license entries. Each entry
 * pairs a LicenseItem key with a localized label, the value read from the license info and a small
 * image. The entries are collected in a local LicenseOptionList, sorted by each option's Name, and
 * only then appended to the inherited LicenseList. The order seen in the list therefore follows
 * the labels in the current language, not the order in which the entries are written here.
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
	/// Represents the variables of the SecurityCenter page.
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	public class LicenseSecurityCenterPagePresenter : OptionsLicensePagePresenter
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseSecurityCenterPagePresenter"/> class.
		/// </summary>
		public LicenseSecurityCenterPagePresenter()
		{
			// Icon, Name and CustomLicenseCategory are inherited members set once per instance.
			// The Synergis presenter sets the same three members with its own image, string and
			// category.
			Icon = ImageProvider.GetImageSource((Images.BrandImage)8);
			Name = TLanguage.GetString(4634);
			// The category GUID comes from Guids and is the only value here that is specific to
			// SecurityCenter; the Synergis presenter assigns Guids.LicenseCategory_Synergis
			// instead.
			CustomLicenseCategory = Guids.LicenseCategory_SecurityCenter;
		}

		#endregion Constructors


		#region Methods

		/// <summary>
		/// Set the license options.
		/// </summary>
		/// <param name="licenseInfo">The license info.</param>
		protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
		{
			// A new list is built on each call, and only its sorted contents reach LicenseList.
			// Where a line is placed below has no effect on where its entry appears.
			var licenseOptions = new LicenseOptionList();

			// Add license options.
			licenseOptions.AddLicenseInfo(LicenseItem.Macro, TLanguage.GetString(2036), licenseInfo.fMacro, ImageProvider.GetImageSource((Images.SmallImage)315)); // Task loop macros
			// The third argument is read straight from licenseInfo and is not always the same kind
			// of value. The reverse tunnel server entry passes a bool, while the client entry
			// passes a raw count, and both go through the same AddLicenseInfo call.
			licenseOptions.AddLicenseInfo(LicenseItem.ThreatLevel, TLanguage.GetString(8968), licenseInfo.ThreatLevel, ImageProvider.GetImageSource((Images.SmallImage)569)); // Threat level
			licenseOptions.AddLicenseInfo(LicenseItem.RemoteSecurityDesk, TLanguage.GetString(9027), licenseInfo.RemoteSecurityDesk, ImageProvider.GetImageSource((Images.SmallImage)428)); // Remote workspaces
			licenseOptions.AddLicenseInfo(LicenseItem.SecurityCenterCompact, TLanguage.GetString(12487), licenseInfo.SecurityCenterCompact, ImageProvider.GetImageSource((Images.SmallImage)131)); // SecurityCenter Compact
			licenseOptions.AddLicenseInfo(LicenseItem.IntrusionDetection, TLanguage.GetString(5028), licenseInfo.IntrusionDetectionEnabled, ImageProvider.GetImageSource((Images.SmallImage)278)); // Intusion detection
			licenseOptions.AddLicenseInfo(LicenseItem.Email, TLanguage.GetString(1364), licenseInfo.fEmail, ImageProvider.GetImageSource((Images.SmallImage)152)); // Email
			licenseOptions.AddLicenseInfo(LicenseItem.WebSdk, TLanguage.GetString(7592), licenseInfo.WebSDK, ImageProvider.GetImageSource((Images.SmallImage)647)); // Web SDK
			// The Web, Media and Plugin SDK entries share one image, so only their labels tell
			// them apart.
			licenseOptions.AddLicenseInfo(LicenseItem.MediaSdk, TLanguage.GetString(12594), licenseInfo.MediaSdk, ImageProvider.GetImageSource((Images.SmallImage)647)); // Media SDK
			licenseOptions.AddLicenseInfo(LicenseItem.PluginSdk, TLanguage.GetString(12595), licenseInfo.PluginSdk, ImageProvider.GetImageSource((Images.SmallImage)647)); // Plugin SDK
			licenseOptions.AddLicenseInfo(LicenseItem.AssetManagement, TLanguage.GetString(8122), licenseInfo.AssetManagement, ImageProvider.GetImageSource((Images.SmallImage)36)); // Asset management
			licenseOptions.AddLicenseInfo(LicenseItem.Charts, TLanguage.GetString(13882), licenseInfo.Charts, ImageProvider.GetImageSource((Images.SmallImage)534)); // Charts
			licenseOptions.AddLicenseInfo(LicenseItem.CustomField, TLanguage.GetString(3746), licenseInfo.iCustomField, ImageProvider.GetImageSource((Images.SmallImage)109)); // Custom fields
			licenseOptions.AddLicenseInfo(LicenseItem.Federation, TLanguage.GetString(4727), licenseInfo.iNumOfFederation, ImageProvider.GetImageSource((Images.SmallImage)512)); // Federation
			// The ADFS, SAML2 and OpenID role-count entries also share one image and differ only
			// by label and by the count they read.
			licenseOptions.AddLicenseInfo(LicenseItem.NumberOfAdfsRoles, TLanguage.GetString(11949), licenseInfo.AdfsRolesCount, ImageProvider.GetImageSource((Images.SmallImage)38)); // Number Of ADFS Roles
			licenseOptions.AddLicenseInfo(LicenseItem.NumberOfSaml2Roles, TLanguage.GetString(15821), licenseInfo.Saml2RolesCount, ImageProvider.GetImageSource((Images.SmallImage)38)); // Number of SAML2 Roles
			licenseOptions.AddLicenseInfo(LicenseItem.NumberOfOpenIdRoles, TLanguage.GetString(15822), licenseInfo.OpenIdRolesCount, ImageProvider.GetImageSource((Images.SmallImage)38)); // Number of OpenID Roles
			licenseOptions.AddLicenseInfo(LicenseItem.ActiveDirectories, TLanguage.GetString(3587), licenseInfo.iNumOfActiveDirectories, ImageProvider.GetImageSource((Images.SmallImage)8)); // Active directories
			licenseOptions.AddLicenseInfo(LicenseItem.FailoverDirectories, TLanguage.GetString(8175), licenseInfo.FailoverDirectories, ImageProvider.GetImageSource((Images.SmallImage)216)); // Failover directories
			licenseOptions.AddLicenseInfo(LicenseItem.IntrusionUnits, TLanguage.GetString(5863), licenseInfo.iNumOfIntrusionUnits, ImageProvider.GetImageSource((Images.SmallImage)290)); // Intrusion detection units
			licenseOptions.AddLicenseInfo(LicenseItem.Input, TLanguage.GetString(1438), licenseInfo.iNumOfInputs, ImageProvider.GetImageSource((Images.SmallImage)272));  // Inputs
			licenseOptions.AddLicenseInfo(LicenseItem.Output, TLanguage.GetString(1439), licenseInfo.iNumOfOutputs, ImageProvider.GetImageSource((Images.SmallImage)361)); // Outputs
			licenseOptions.AddLicenseInfo(LicenseItem.CashRegisters, TLanguage.GetString(3279), licenseInfo.iNumOfCashRegisters, ImageProvider.GetImageSource((Images.SmallImage)81)); // POS receipt printers
			// This count has no dedicated property on licenseInfo here. It is looked up on
			// ActualLicenseObject by its LicenseItem key and shown as the number returned.
			licenseOptions.AddLicenseInfo(LicenseItem.ReverseTunnelClient, TLanguage.GetString(16443), licenseInfo.ActualLicenseObject.GetCount(LicenseItem.ReverseTunnelClient), ImageProvider.GetImageSource((Images.SmallImage)95)); // Reverse tunnel client
			licenseOptions.AddLicenseInfo(LicenseItem.MobileServers, TLanguage.GetString(7341), licenseInfo.NumberOfMobileServers, ImageProvider.GetImageSource((Images.SmallImage)343)); // Mobile servers
			// This uses the same lookup as the client entry but compares the result with zero, so
			// the server entry becomes a yes/no value. A count of 0 gives false, and a count of 1
			// or 3 gives true.
			licenseOptions.AddLicenseInfo(LicenseItem.ReverseTunnelServer, TLanguage.GetString(16444), licenseInfo.ActualLicenseObject.GetCount(LicenseItem.ReverseTunnelServer) > 0, ImageProvider.GetImageSource((Images.SmallImage)95)); // Reverse tunnel server
			licenseOptions.AddLicenseInfo(LicenseItem.Dashboards, TLanguage.GetString(14475), licenseInfo.Dashboards, ImageProvider.GetImageSource((Images.SmallImage)111)); // Dashboards
			licenseOptions.AddLicenseInfo(LicenseItem.BasicAutomation, TLanguage.GetString(16306), licenseInfo.BasicAutomation, ImageProvider.GetImageSource((Images.SmallImage)103)); // Basic Automation
			licenseOptions.AddLicenseInfo(LicenseItem.AdvancedAutomation, TLanguage.GetString(16307), licenseInfo.AdvancedAutomation, ImageProvider.GetImageSource((Images.SmallImage)103)); // Advanced Automation
			licenseOptions.AddLicenseInfo(LicenseItem.Ingestion, TLanguage.GetString(16308), licenseInfo.Ingestion, ImageProvider.GetImageSource((Images.SmallImage)271)); // Ingestion
			// Ingestion and its custom data sources are two separate entries that share an image.
			// The first reads the Ingestion value and the second reads IngestionDataSourcesCount.
			licenseOptions.AddLicenseInfo(LicenseItem.IngestionDataSources, TLanguage.GetString(16309), licenseInfo.IngestionDataSourcesCount, ImageProvider.GetImageSource((Images.SmallImage)271)); // Ingestion custom data sources

			// Add to UI.
			foreach (var licenseOption in licenseOptions.OrderBy(i => i.Name))
			{
				// Options are appended in ascending Name order. OrderBy is stable, so options with
				// equal names keep the order in which they were added above. LicenseList is not
				// cleared in this method, so each call adds to whatever the list already holds.
				LicenseList.Add(licenseOption);
			}
		}

		#endregion Methods
	}
}

/*
 * Builds the AutoVu page of the license options view from a license object. The constructor sets
 * the page icon, title and custom-license category. SetLicenseOptions, called by the base
 * presenter's update path, turns license fields into rows and appends them to the shared
 * LicenseList in name order. The base class then adds any custom entries tagged with the AutoVu
 * category and tracks usage against limits.
 */
namespace Lantedor.Platform.Windows.Controls.License
{
    using System.Linq;
    using System.Reflection;

    using Lantedor.Platform.Interfaces.License;
    using Lantedor.Sentinel.Common.Enumerations;
    using static Lantedor.Sentinel.Common.Enumerations.Images;
    using Lantedor.Sentinel.Common.Interfaces.License;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LicenseAutoVuPagePresenter : OptionsLicensePagePresenter
    {
        /// <summary>
        /// Setting CustomLicenseCategory here makes the base ExtractLicenseInfo also append custom
        /// license entries whose group name parses to this category's Guid, after the rows built in
        /// SetLicenseOptions.
        /// </summary>
        public LicenseAutoVuPagePresenter()
        {
            Icon = ImageProvider.GetImageSource(BrandImage.AutoVu);
            Name = TLanguage.GetString(4631);

            CustomLicenseCategory = Guids.LicenseCategory_AutoVu;
        }

        /// <summary>
        /// Rows are collected in a local LicenseOptionList first so they can be sorted before
        /// reaching LicenseList. The mapping and geocoding rows appear only when licensed. Every
        /// other row is added no matter its value, so a zero count still shows.
        /// </summary>
        protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
        {
            var list = new LicenseOptionList();

            // The value shown is the enum member's name. For example, a field equal to
            // (int)MapEngine.Bing displays "Bing", while a number matching no member would display
            // as that number. A field equal to None adds no row at all.
            if (licenseInfo.iAutoVuMapping != (int)MapEngine.None)
            {
                list.AddLicenseInfo(LicenseItem.AutoVuMapping, TTrademark.GetString(63), ((MapEngine)licenseInfo.iAutoVuMapping).ToString(), ImageProvider.GetImageSource(SmallImage.LicenseMapping));
            }

            if (licenseInfo.iAutoVuGeocoding != (int)MapEngine.None)
            {
                list.AddLicenseInfo(LicenseItem.AutoVuGeocoding, TTrademark.GetString(64), ((MapEngine)licenseInfo.iAutoVuGeocoding).ToString(), ImageProvider.GetImageSource(SmallImage.LicenseMapping));
            }

            list.AddLicenseInfo(LicenseItem.AutoVuXmlImportModule, TLanguage.GetString(4652), licenseInfo.fXmlImportModule, ImageProvider.GetImageSource(SmallImage.LicenseSoc));
            list.AddLicenseInfo(LicenseItem.AutoVuDataExporterEndpointCount, TLanguage.GetString(16175), licenseInfo.iNumAutoVuDataExporterEndpoints, ImageProvider.GetImageSource(SmallImage.LicenseDataExporterEndpoints));
            list.AddLicenseInfo(LicenseItem.AutoVuDataExporterJson2EndpointsCount, TLanguage.GetString(16658), licenseInfo.iNumAutoVuDataExporterJson2Endpoints, ImageProvider.GetImageSource(SmallImage.LicenseDataExporterEndpoints));
            list.AddLicenseInfo(LicenseItem.AutoVuExternalSystemCount, TTrademark.GetString(68), licenseInfo.iNumAutoVuExternalSystem, ImageProvider.GetImageSource(SmallImage.LicenseExternalSystem));
            list.AddLicenseInfo(LicenseItem.AutoVuFixedSharpCount, TTrademark.GetString(69), licenseInfo.iNumAutoVuFixedSharp, ImageProvider.GetImageSource(SmallImage.LicenseSharp));
            list.AddLicenseInfo(LicenseItem.AutoVuLawEnforcementCount, TTrademark.GetString(70), licenseInfo.iNumAutoVuLawEnforcement, ImageProvider.GetImageSource(SmallImage.LicenseLawEnforcement));
            list.AddLicenseInfo(LicenseItem.AutoVuCityParkingEnforcementCount, TTrademark.GetString(71), licenseInfo.iNumAutoVuCityParkingEnforcement, ImageProvider.GetImageSource(SmallImage.LicenseLawEnforcement));
            list.AddLicenseInfo(LicenseItem.AutoVuParkingEnforcementLightCount, TLanguage.GetString(14846), licenseInfo.iNumAutoVuLightParkingEnforcements, ImageProvider.GetImageSource(SmallImage.LicenseLawEnforcement));
            list.AddLicenseInfo(LicenseItem.AutoVuUniversityParkingEnforcementCount, TTrademark.GetString(72), licenseInfo.iNumAutoVuUniversityParkingEnforcement, ImageProvider.GetImageSource(SmallImage.LicenseLawEnforcement));
            list.AddLicenseInfo(LicenseItem.AutoVuMlpiPatrollerCount, TTrademark.GetString(82), licenseInfo.iNumAutoVuMlpiPatrollers, ImageProvider.GetImageSource(SmallImage.LicenseLawEnforcement));
            list.AddLicenseInfo(LicenseItem.AutoVuPatrollersWithMapInfoCount, TTrademark.GetString(73), licenseInfo.iNumAutoVuPatrollersWithMapInfo, ImageProvider.GetImageSource(SmallImage.LicenseLawEnforcement));
            list.AddLicenseInfo(LicenseItem.AutovuParkingZoneCount, TTrademark.GetString(119), licenseInfo.iNumAutoVuParkingZones, ImageProvider.GetImageSource(SmallImage.LicenseTimeParking));
            list.AddLicenseInfo(LicenseItem.AutoVuMotoscanCount, TLanguage.GetString(14845), licenseInfo.iNumAutoVuMotoscans, ImageProvider.GetImageSource(SmallImage.MotorcycleAssignedMonthlyParking));

            // Appending to the existing LicenseList, not replacing it, keeps the CollectionChanged
            // subscription the base constructor attached to that instance. Sorting orders only
            // these built-in rows; custom entries are added later and are not sorted among them.
            foreach (var licenseOption in list.OrderBy(i => i.Name))
            {
                LicenseList.Add(licenseOption);
            }
        }

        #region Private Methods

        private bool IsBingUsed(ITLicenseInfo licenseInfo)
        {
            return (licenseInfo.iAutoVuMapping == (int)MapEngine.Bing || licenseInfo.iAutoVuGeocoding == (int)MapEngine.Bing);
        }
        #endregion
    }
}

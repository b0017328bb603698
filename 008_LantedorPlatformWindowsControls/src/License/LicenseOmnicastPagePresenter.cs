/*
 * Builds the Omnicast page of the license options view from a license object. The constructor sets
 * the page icon, title and custom-license category. SetLicenseOptions turns camera, archiver and
 * feature fields into rows, mostly unconditionally, with a few rows gated on their value. It then
 * appends them to the inherited LicenseList sorted by display name. The base presenter clears the
 * list beforehand, adds category-matched custom entries afterwards and compares each row with
 * system usage.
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
    public class LicenseOmnicastPagePresenter : OptionsLicensePagePresenter
    {
        /// <summary>
        /// The category Guid lets the base presenter append custom license entries belonging to
        /// this page after the built-in rows.
        /// </summary>
        public LicenseOmnicastPagePresenter()
        {
            Icon = ImageProvider.GetImageSource(BrandImage.Omnicast);
            Name = TLanguage.GetString(4630);

            CustomLicenseCategory = Guids.LicenseCategory_Omnicast;
        }

        protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
        {
            // Counts and flags go through different AddLicenseInfo overloads. For example,
            // iNumOfCameras is a number while CameraAudio and ForensicSearch are passed as they
            // come from the license.
            LicenseOptionList list = new LicenseOptionList();

            list.AddLicenseInfo(LicenseItem.Cameras, TLanguage.GetString(3280), licenseInfo.iNumOfCameras, ImageProvider.GetImageSource(SmallImage.LicenseCameras));
            list.AddLicenseInfo(LicenseItem.PromotionCameras, TLanguage.GetString(10809), licenseInfo.NumberOfPromotionCameras, ImageProvider.GetImageSource(SmallImage.LicenseCameras));
            list.AddLicenseInfo(LicenseItem.RestrictedCameraCount, TLanguage.GetString(13515), licenseInfo.RestrictedCamerasCount, ImageProvider.GetImageSource(SmallImage.LicenseCameras));
            list.AddLicenseInfo(LicenseItem.EdgeAnalyticsCameras, TLanguage.GetString(6796), licenseInfo.EdgeAnalyticsCameras, ImageProvider.GetImageSource(SmallImage.AnalyticsCameras));
            list.AddLicenseInfo(LicenseItem.PanoramicCameras, TLanguage.GetString(8662), licenseInfo.PanoramicCameras, ImageProvider.GetImageSource(SmallImage.LicenseCameras));

            // The DVR inputs row is shown only when the count is nonzero, unlike the other counts,
            // which show even at zero.
            if (licenseInfo.DVRInputs != 0)
            {
                list.AddLicenseInfo(LicenseItem.DVRInputs, TLanguage.GetString(9349), licenseInfo.DVRInputs, ImageProvider.GetImageSource(SmallImage.LicenseCameras));
            }

            list.AddLicenseInfo(LicenseItem.AuxiliaryArchivers, TLanguage.GetString(8173), licenseInfo.AuxiliaryArchivers, ImageProvider.GetImageSource(SmallImage.LicenseAuxiliaryArchivers));
            list.AddLicenseInfo(LicenseItem.CCTVKeyboards, TLanguage.GetString(9350), licenseInfo.CCTVKeyboards, ImageProvider.GetImageSource(SmallImage.LicenseCCTVKeyboard));
            list.AddLicenseInfo(LicenseItem.FailoverArchivers, TLanguage.GetString(9347), licenseInfo.FailoverArchivers, ImageProvider.GetImageSource(SmallImage.LicenseFailoverArchiver));

            // The module counts as present only when the string is non-empty and is not the
            // literal text "{null}". In that case a row is added with the fixed value true, not
            // the string itself.
            if (!string.IsNullOrEmpty(licenseInfo.KiwiModule) && licenseInfo.KiwiModule != "{" + "null" + "}")
            {
                list.AddLicenseInfo(LicenseItem.KiwiModule, TLanguage.GetString(13395), true, ImageProvider.GetImageSource(SmallImage.LicenseKiwi));
            }

            list.AddLicenseInfo(LicenseItem.CameraAudio, TLanguage.GetString(3338), licenseInfo.CameraAudio, ImageProvider.GetImageSource(SmallImage.LicenseCameraAudio));
            list.AddLicenseInfo(LicenseItem.ForensicSearch, TLanguage.GetString(7855), licenseInfo.ForensicSearch, ImageProvider.GetImageSource(SmallImage.LicenseAdvancedSearch));
            list.AddLicenseInfo(LicenseItem.EdgeRecording, TLanguage.GetString(8174), licenseInfo.EdgeRecording, ImageProvider.GetImageSource(SmallImage.License_EdgeRecording));
            list.AddLicenseInfo(LicenseItem.CameraBlocking, TLanguage.GetString(8683), licenseInfo.CameraBlocking, ImageProvider.GetImageSource(SmallImage.CameraBlocking));
            // string.Format with no arguments still parses the text as a format string, so a
            // doubled brace such as "{{" becomes a single "{".
            list.AddLicenseInfo(LicenseItem.HardwareAcceleration, string.Format(TLanguage.GetString(10562)), licenseInfo.HardwareAcceleration, ImageProvider.GetImageSource(SmallImage.HardwareAce));
            list.AddLicenseInfo(LicenseItem.RtspStreams, TLanguage.GetString(10617), licenseInfo.RtspStreams, ImageProvider.GetImageSource(SmallImage.LicenseCameras));
            list.AddLicenseInfo(LicenseItem.ArchiverEncryption, TLanguage.GetString(11913), licenseInfo.ArchiverEncryption, ImageProvider.GetImageSource(SmallImage.LicenseFipsEncryption));
            list.AddLicenseInfo(LicenseItem.NumberOfCameraIntegrityMonitors, TLanguage.GetString(14835), licenseInfo.NumberOfCameraIntegrityMonitors, ImageProvider.GetImageSource(SmallImage.LicenseCameraIntegrity));
            list.AddLicenseInfo(LicenseItem.NumberOfPrivacyProtectionStreams, TLanguage.GetString(13904), licenseInfo.NumberOfPrivacyProtectionStreams, ImageProvider.GetImageSource(SmallImage.UniversalStreamProtection));

            // Rows are appended one by one to the existing LicenseList, so the base class's
            // collection-changed handler stays attached and sees every addition.
            foreach (var licenseOption in list.OrderBy(i => i.Name))
            {
                LicenseList.Add(licenseOption);
            }
        }
    }
}

/*
 * Defines AutoMapper type maps that carry data between the business models and the web models of
 * the proxy. The maps run in both directions: results such as slaves, sessions, alerts, settings
 * and updates go out to web shapes, and web requests for enrollment, initialization,
 * configuration, credentials and update selection come back in as business types. All of them are
 * registered by ConfigureWebModels, so they exist only once the profile has run it. A few members
 * are computed here, through inline lambdas or through helper methods and converters of the
 * profile, and the rest are matched by name.
 */
using AutoMapper;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Extensions;
using TelroTo.Common.Resources;
using TelroTo.Web.Model.Web.Alerts;
using TelroTo.Web.Model.Web.Authentication;
using TelroTo.Web.Model.Web.Certificates;
using TelroTo.Web.Model.Web.Initialization;
using TelroTo.Web.Model.Web.Legacy;
using TelroTo.Web.Model.Web.Pages;
using TelroTo.Web.Model.Web.Products;
using TelroTo.Web.Model.Web.Recruitments;
using TelroTo.Web.Model.Web.Settings;
using TelroTo.Web.Model.Web.Slaves;
using TelroTo.Web.Model.Web.Updates;
using TelroTo.Web.Model.Web.Updates.UpdateSelection;
using System;
using System.Collections.Generic;
using System.Linq;
using SignalRSession = TelroTo.Business.Model.SignalR.Session;
using SlaveModel = TelroTo.Business.Model.Slave;

namespace TelroTo.Web.Proxy
{
    public partial class WebProxyAutoMapperProfile : AutoMapper.Profile
    {
        private void ConfigureWebModels()
        {
			// Ignored members are neither filled from the slave nor reported as unmapped when the
			// configuration is validated. They keep their default value unless the caller sets
			// them after mapping.
			CreateMap<SlaveModel, SlaveEnrollmentDetails>()
				.ForMember(x => x.CertificateThumbprintSha256, opt => opt.Ignore())
				.ForMember(x => x.CertificateThumbprintSha1, opt => opt.Ignore())
				.ForMember(x => x.LastSync, opt => opt.Ignore());

			// Enum pairs with no options rely on AutoMapper's built-in enum-to-enum conversion, so
			// the business and web enums must stay aligned for these to map correctly.
			CreateMap<Business.Model.SlaveEnrollmentState, Model.Web.Slaves.SlaveEnrollmentState>();
			CreateMap<Business.Model.ConnectionState, Model.Web.Slaves.ConnectionState>();
			CreateMap<Business.Model.ConnectionStatus, Model.Web.Slaves.ConnectionStatus>();

			CreateMap<Model.Web.Recruitments.CertificatesRequest, Business.Model.Recruitment.CertificatesRequest>();

			//CertificatesResult
			CreateMap<CertificateResult, Model.Web.Recruitments.CertificatesResult>();

			//CertificateThumbprint
			CreateMap<Business.Model.Recruitment.CertificateThumbprint, Model.Web.Recruitments.CertificateThumbprint>();
			CreateMap<Business.Model.Recruitment.CertificateResultErrorTypes, Model.Web.Recruitments.CertificateResultErrorTypes>();

			CreateMap<Model.Web.Recruitments.RecruitmentRequest, Business.Model.Recruitment.RecruitmentRequest>();

			// IsAuthenticated and ConnectionId are excluded from source-member validation, so
			// leaving them out of the web session raises no error. Each thumbprint is computed
			// from the client certificate, and a session without a certificate yields null
			// thumbprints instead of failing.
			CreateMap<SignalRSession, Model.Web.Slaves.Session>()
				.ForSourceMember(x => x.IsAuthenticated, opt => opt.DoNotValidate())
				.ForSourceMember(x => x.ConnectionId, opt => opt.DoNotValidate())
				.ForMember(x => x.CertificateThumbprintSha1, opt => opt.MapFrom((src, dest) => src.ClientCertificate?.GetCertificateThumbprintSha1()))
				.ForMember(x => x.CertificateThumbprintSha256, opt => opt.MapFrom((src, dest) => src.ClientCertificate?.GetCertificateThumbprintSha256()));

			// Type, LastSync and Products are left at their defaults here. AlertCount is 0 when
			// the slave's Alerts list is null.
			CreateMap<SlaveModel, Model.Web.Slaves.Slave>()
				.ForMember(x => x.Type, opt => opt.Ignore())
				.ForMember(x => x.LastSync, opt => opt.Ignore())
				.ForMember(x => x.Products, opt => opt.Ignore())
				.ForMember(x => x.AlertCount, opt => opt.MapFrom((src, dest) => src.Alerts?.Count ?? 0))
				.ForMember(x => x.MostSevereAlertLevel, opt => opt.MapFrom((src, dest) =>
				{
					// Critical is checked before Warning, so the most severe level wins. For
					// example, alerts at [Warning, Critical] give Critical, alerts at [Warning]
					// give Warning, and a null or empty list gives None. Any level other than
					// these two is not counted.
					if (src.Alerts?.FirstOrDefault(x => x.Level == Business.Model.Alerts.AlertLevel.Critical) != null)
					{
						return Model.Web.Alerts.AlertLevel.Critical;
					}
					else if (src.Alerts?.FirstOrDefault(x => x.Level == Business.Model.Alerts.AlertLevel.Warning) != null)
					{
						return Model.Web.Alerts.AlertLevel.Warning;
					}

					return Model.Web.Alerts.AlertLevel.None;
				}))
				;

			// GusVersionComparison is not taken from the source state and stays at its default
			// after mapping.
			CreateMap<Business.Model.GusState, Model.Web.Slaves.GusState>()
				.ForMember(x => x.GusVersionComparison, opt => opt.Ignore());
			CreateMap<Common.UpdateServiceState, Model.Web.Slaves.UpdateServiceState>();
			CreateMap<Common.GusVersionComparison, Model.Web.Slaves.GusVersionComparison>();
			// The whole sequence of updates is handed to a single custom converter, so the result
			// is not a per-item map and its shape depends entirely on that converter.
			CreateMap<IEnumerable<Business.Model.Updates.Update>, IEnumerable<CheckForUpdateProductResult>>().ConvertUsing(new UpdatesToCheckForUpdateProductResultsConverter());

			CreateMap<Common.SlaveType, Model.Web.Slaves.SlaveType>();

			CreateMap<Model.Web.Updates.GetSecurityCenterInstallationOptionsRequest, Business.Model.Updates.GetSecurityCenterInstallationOptionsRequest>();
			CreateMap<Model.Web.Updates.SlavesUpdateInformation, Business.Model.SlavesUpdateInformation>();
			CreateMap<Model.Web.Updates.SlaveProductUpdateInformations, Business.Model.ProductModels.SlaveProductUpdateInformations>();
			CreateMap<Model.Web.Updates.ProductUpdateInformations, Business.Model.ProductModels.ProductUpdateInformations>();
			CreateMap<Model.Web.Updates.ProductUpdateInformation, Business.Model.ProductModels.ProductUpdateInformation>();

			// The web-to-common direction goes through a custom converter, while the reverse
			// direction further down uses the plain enum map.
			CreateMap<Model.Web.Products.GpackItemType, Common.GpackItemType>()
				.ConvertUsing(new GpackItemTypeConverter());

			//Alerts
			CreateMap<Business.Model.Alerts.AlertLevel, Model.Web.Alerts.AlertLevel>()
					.ConvertUsing((src, dest) =>
					{
						// Only Critical and Warning carry over. Every other business level,
						// including unexpected values, collapses to None.
						switch (src)
						{
							case Business.Model.Alerts.AlertLevel.Critical:
								return Model.Web.Alerts.AlertLevel.Critical;
							case Business.Model.Alerts.AlertLevel.Warning:
								return Model.Web.Alerts.AlertLevel.Warning;
							default:
								return Model.Web.Alerts.AlertLevel.None;
						}
					});
			// Include makes a DiagnosticAlert or CompatibilityAlert mapped through the base Alert
			// map use its own derived map. The base map ignores Id and Timestamp, so plain alerts
			// have neither.
			CreateMap<Business.Model.Alerts.Alert, Model.Web.Alerts.Alert>()
					.Include<DiagnosticAlert, Model.Web.Alerts.Alert>()
					.Include<CompatibilityAlert, Model.Web.Alerts.Alert>()
					.ForMember(x => x.Id, opt => opt.Ignore())
					.ForMember(x => x.Timestamp, opt => opt.Ignore())
					;
			// Only diagnostic alerts get an Id and a Timestamp; compatibility alerts leave both at
			// their defaults.
			CreateMap<DiagnosticAlert, Model.Web.Alerts.Alert>()
					.ForMember(x => x.Id, opt => opt.MapFrom(y => y.Id))
					.ForMember(x => x.Timestamp, opt => opt.MapFrom((src, dest) =>
					{
						// DateTime.MinValue stands for "no timestamp" and becomes null. Any other
						// value is written in the round-trip "o" format, which keeps fractional
						// seconds and the kind or offset information.
						if (src.Timestamp == DateTime.MinValue)
						{
							return null;
						}
						return src.Timestamp.ToString("o");
					}))
					;
			CreateMap<CompatibilityAlert, Model.Web.Alerts.Alert>()
					.ForMember(x => x.Id, opt => opt.Ignore())
					.ForMember(x => x.Timestamp, opt => opt.Ignore())
					;

			//GusTransitions
			CreateMap<Business.Model.SlaveTransition, Model.Web.Slaves.SlaveTransition>();
			CreateMap<Business.Model.SlaveTransitionState, Model.Web.Slaves.SlaveTransitionState>();

			//System verification
			CreateMap<Business.Model.Authentication.UpdateService.SystemVerificationResult, Model.Web.Authentication.SystemVerificationResult>()
				.ForMember(x => x.Message, opt => opt.MapFrom((src, dest) =>
				{
					// Each known error code selects its own resource message. Any code not listed
					// here falls through to the generic "try again" message.
					switch (src.ErrorCode)
					{
						case SystemVerificationErrorCodes.Success:
							return CommonResources.STE_MESSAGE_SYSTEM_VERIFIED_SUCCESSFULLY;
						case SystemVerificationErrorCodes.Never_Verified:
							return CommonResources.STE_MESSAGE_SYSTEM_VERIFICATION_NEVER_OCCURRED;
						case SystemVerificationErrorCodes.Not_Main:
							return CommonResources.STE_MESSAGE_SYSTEM_VERIFICATION_CAN_ONLY_OCCUR_ON_MAIN_GUS;
						case SystemVerificationErrorCodes.Couldnt_Verify_System:
							return CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED;
						case SystemVerificationErrorCodes.Server_Error:
							return CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_SERVER_ERROR;
						default:
							return CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_TRY_AGAIN;
					}
				}))
				.ForMember(x => x.Timestamp, opt => opt.MapFrom(y => y.Timestamp.ToLocalTime().ToString("g")));

			CreateMap<Model.Web.Products.SupportedProductType, Model.Web.Legacy.SupportedProductType>();

			// After mapping, the main address is upper-cased with the current culture, and a null
			// address becomes an empty string; for example "gus-a" becomes "GUS-A". The null check
			// on dest guards the case where no destination object was produced.
			CreateMap<Business.Model.Initialization.GusInitialization, Model.Web.Initialization.GusInitialization>()
				.AfterMap((src, dest) =>
				{
					if (dest == null) { return; }

					dest.MainGusAddress = dest.MainGusAddress?.ToUpper() ?? string.Empty;
				});
			CreateMap<Business.Model.Initialization.GusInitializationType, Model.Web.Initialization.GusInitializationType>();

			// Enrollment initialization
			CreateMap<Model.Web.Initialization.InitializeEnrollmentRequest, Business.Model.Initialization.InitializeEnrollmentRequest>();
			// IncludeBase makes the master and standalone requests reuse the member configuration
			// of the base enrollment request map, so rules added to the base map apply to both.
			CreateMap<Model.Web.Initialization.InitializeMasterEnrollmentRequest, Business.Model.Initialization.InitializeMasterEnrollmentRequest>().IncludeBase<Model.Web.Initialization.InitializeEnrollmentRequest, Business.Model.Initialization.InitializeEnrollmentRequest>();
			CreateMap<Model.Web.Initialization.InitializeStandaloneEnrollmentRequest, Business.Model.Initialization.InitializeStandaloneEnrollmentRequest>().IncludeBase<Model.Web.Initialization.InitializeEnrollmentRequest, Business.Model.Initialization.InitializeEnrollmentRequest>();

			// Password initialization
			CreateMap<Model.Web.Initialization.InitializePasswordRequest, Business.Model.Initialization.InitializePasswordRequest>();
			// The password requests follow the same pattern, inheriting the base password request
			// map.
			CreateMap<Model.Web.Initialization.InitializeMasterPasswordRequest, Business.Model.Initialization.InitializeMasterPasswordRequest>().IncludeBase<Model.Web.Initialization.InitializePasswordRequest, Business.Model.Initialization.InitializePasswordRequest>();
			CreateMap<Model.Web.Initialization.InitializeStandalonePasswordRequest, Business.Model.Initialization.InitializeStandalonePasswordRequest>().IncludeBase<Model.Web.Initialization.InitializePasswordRequest, Business.Model.Initialization.InitializePasswordRequest>();

			// Gus Type
			CreateMap<Common.GusType, Model.Web.Pages.GusType>();

			// Gpack Item Type
			CreateMap<Common.GpackItemType, Model.Web.Products.GpackItemType>();

			CreateMap<Model.Web.Products.ProductSelectedUpdate, Business.Model.ProductModels.ProductSelectedUpdate>();

			CreateMap<Business.Model.ProductModels.ProductWarnings, Model.Web.Products.ProductWarnings>();

			//Settings
			CreateMap<Business.Model.DownloadSettings, Model.Web.Settings.DownloadSettings>();
			CreateMap<Business.Model.LogSettings, Model.Web.Settings.LogSettings>();
			CreateMap<Business.Model.PeerConfiguration, Model.Web.Settings.PeerConfiguration>();

			//Guid
			CreateMap<Guid, Model.Web.Products.SupportedProductType>()
				.ConvertUsing(ProductIdToSupportedProductType);
			CreateMap<Guid, Model.Web.Products.GpackItemType>()
				.ConvertUsing(ProductIdToGpackItemType);

			//Configurations
			// A null list stays null, so that the stored one is kept; an empty one clears it.
			CreateMap<Model.Web.Settings.GusConfiguration, Business.Model.GusConfiguration>()
				.ForMember(x => x.PeerConfiguration, opt => opt.Condition(x => x.PeerConfiguration != null))
				.ForMember(x => x.ServerAddresses, opt => opt.Condition(x => x.ServerAddresses != null));
			CreateMap<Model.Web.Settings.DownloadSettings, Business.Model.DownloadSettings>();
			CreateMap<Model.Web.Settings.LogSettings, Business.Model.LogSettings>();
			// Active is never read from the web model. It keeps whatever value the destination
			// already has, which is its default for a new object.
			CreateMap<Model.Web.Settings.PeerConfiguration, Business.Model.PeerConfiguration>()
				.ForMember(x => x.Active, opt => opt.Ignore());
			// IsLocal, IsMaster, Address and PrivateAddresses are not taken from the web
			// configuration. When mapping onto an existing business object, those values stay as
			// they were.
			CreateMap<Model.Web.Slaves.SlaveConfiguration, Business.Model.SlaveConfiguration>()
				.ForMember(dest => dest.IsLocal, opt => opt.Ignore())
				.ForMember(dest => dest.IsMaster, opt => opt.Ignore())
				.ForMember(dest => dest.Address, opt => opt.Ignore())
				.ForMember(dest => dest.PrivateAddresses, opt => opt.Ignore());

			//Enums
			CreateMap<Model.Web.Slaves.UpdateServiceState, Common.UpdateServiceState>();
			CreateMap<Model.Web.Slaves.GusVersionComparison, Common.GusVersionComparison>();

			CreateMap<Model.Web.Settings.SecurityCenterCredentials, Business.Model.SecurityCenterCredentials>();

			//GUS Service User Setup / Change / WebProxy
			CreateMap<Model.Web.Settings.PasswordChange, Business.Model.PasswordChange>();
			CreateMap<Model.Web.Settings.GusServiceUserChange, Business.Model.GusServiceUserChange>();
			CreateMap<Model.Web.Settings.WebProxyChange, Business.Model.WebProxyChange>();
			CreateMap<Business.Model.WebProxy, Model.Web.Settings.WebProxy>();

			//Credentials
			CreateMap<GusServiceUserCredentials, Model.Web.Settings.Credentials>()
				.ForMember(x => x.Password, opt => opt.MapFrom(y => y.Key));
			CreateMap<Model.Web.Settings.Credentials, Business.Model.Credentials>();

			//Server Address
			CreateMap<Business.Model.ServerAddress, Model.Web.Settings.ServerAddress>()
				.ForMember(dst => dst.IsReadOnly, opt => opt.MapFrom((src, dest) => src.Type != Business.Model.ServerAddressTypes.Public));
			// Type is ignored on the way back, so a web address cannot change its type, and a new
			// business address keeps the default type.
			CreateMap<Model.Web.Settings.ServerAddress, Business.Model.ServerAddress>()
				.ForMember(dst => dst.Type, opt => opt.Ignore());

			// ProductType is derived by calling the converter helper directly, with a default
			// destination and a null resolution context. The helper therefore receives no mapping
			// context on this path.
			CreateMap<Product, ProductVersion>()
					.ForMember(dst => dst.Id, opt => opt.Ignore())
					.ForMember(dst => dst.ProductName, opt => opt.MapFrom(src => src.Name))
					.ForMember(dst => dst.ProductType, opt => opt.MapFrom(src => ProductIdToGpackItemType(src.Id, default, null)))
					.ForMember(x => x.ProductId, opt => opt.MapFrom(y => y.Id))
					.ForMember(dst => dst.FriendlyVersion, opt => opt.Ignore())
				;

			// Update
			CreateMap<Business.Model.Updates.UpdateSeverity, Model.Web.Updates.UpdateSeverity>();
			CreateMap<Business.Model.Updates.UpdateOptionsInformation, Model.Web.Updates.UpdateOptionsInformation>();
			CreateMap<Business.Model.Updates.UpdateOptions, Model.Web.Updates.UpdateOptions>();

			//CheckForUpdates
			CreateMap<Model.Web.Updates.LocalProductsAndUpdatesResults, Business.Model.ProductModels.LocalProductsAndUpdatesResults>();
			// Id is not taken from the web result, so business results built from it keep their
			// default Id.
			CreateMap<Model.Web.Updates.LocalProductsAndUpdatesResult, Business.Model.ProductModels.LocalProductsAndUpdatesResult>()
				.ForMember(x => x.Id, opt => opt.Ignore())
				;

			//LocalProductsAndUpdatesResult
			CreateMap<Product, Model.Web.Updates.LocalProductsAndUpdatesResult>()
					.ForMember(dst => dst.ProductId, opt => opt.MapFrom(y => y.Id.ToString()))
					.ForMember(dst => dst.ProductNotes, opt => opt.Ignore())
					.ForMember(dst => dst.Updates, opt => opt.Ignore())
					.ForMember(dst => dst.ProductName, opt => opt.MapFrom(src => src.Name))
					.ForMember(dst => dst.ProductType, opt => opt.MapFrom(src => ProductIdToGpackItemType(src.Id, default, null)))
					.ForMember(dst => dst.FriendlyVersionName, opt => opt.Ignore())
					.ForMember(dst => dst.InstalledVersion, opt => opt.MapFrom(src => src.Version))
				;

			// GenericProduct reuses every rule of the Product map through IncludeBase.
			CreateMap<GenericProduct, Model.Web.Updates.LocalProductsAndUpdatesResult>().IncludeBase<Product, Model.Web.Updates.LocalProductsAndUpdatesResult>();

			//Updates
			CreateMap<Business.Model.Updates.Update, Model.Web.Updates.UpdateSelection.Update>()
				.ForMember(x => x.Name, opt => opt.MapFrom((src, dest) => string.IsNullOrWhiteSpace(src.DisplayName) ? src.Version.ToString() : src.DisplayName))
				.ForMember(x => x.IsInitialMajor, opt => opt.Ignore())
				.ForMember(x => x.IsPatch, opt => opt.MapFrom(y => IsAPatch(y)))
				;

			// Read-only collections of updates go through a dedicated converter method instead of
			// the per-item Update map above.
			CreateMap<IReadOnlyCollection<Business.Model.Updates.Update>, IReadOnlyCollection<Model.Web.Updates.UpdateSelection.Update>>()
				.ConvertUsing(BusinessUpdatesToUpdateSelectionUpdatesConverter);
			CreateMap<Business.Model.Updates.SecurityCenterInstallationOptions, Model.Web.Updates.SecurityCenterInstallationOptions>();

			// SelectedUpdateIds is mapped explicitly from the member of the same name on the web
			// selection.
			CreateMap<Model.Web.Updates.UpdateSelection.SlaveUpdateSelection, Business.Model.Updates.SlaveUpdateSelection>()
				.ForMember(x => x.SelectedUpdateIds, opt => opt.MapFrom(y => y.SelectedUpdateIds));

			//Certificates
			CreateMap<Business.Model.Certificates.Certificate, Model.Web.Certificates.Certificate>();
			// Certificate save requests map from web to business by matching member names only.
			CreateMap<Model.Web.Certificates.SaveCertificateRequest, Business.Model.Certificates.SaveCertificateRequest>();
		}
	}
}

/*
 * Builds one AutoMapper profile that translates between the business model and the wire models for
 * the online service, the master and slave endpoints, the Gus service, blob storage and the
 * network layer. The constructor registers Version/string conversions and then calls one Configure
 * method per area. Option maps reuse the base ServiceOptions to ProxyOptions map through
 * IncludeBase, and the product and update hierarchies chain IncludeBase so that derived maps
 * inherit base member rules. Two nested type converters and two static helpers handle conversions
 * that need loops or synthesized objects. The converters and two OptionsInfo resolvers call the
 * static AutoMapper.Mapper, so that static mapper must hold these maps when a mapping runs.
 */
using TelroTo.Business.Model;
using System;
using AutoMapper;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.Authentication.UpdateService;
using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Updates;
using Product = TelroTo.OnlineServiceProxy.Models.Online.Products.Product;
using MasterProduct = TelroTo.OnlineServiceProxy.Models.Master.Products.Product;
using Update = TelroTo.Business.Model.Updates.Update;
using SecurityCenter = TelroTo.OnlineServiceProxy.Models.Online.Products.SecurityCenter;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using MasterGenericUpdate = TelroTo.OnlineServiceProxy.Models.Master.Updates.GenericUpdate;
using MasterWindowsUpdate = TelroTo.OnlineServiceProxy.Models.Master.Updates.WindowsUpdate;
using MasterUpdateOptions = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateOptions;
using MasterUpdateOptionsInformation = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateOptionsInformation;
using MasterUpdateOperation = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateOperation;
using MasterUpdateSeverity = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateSeverity;
using MasterUpdateType = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateType;
using MasterUpdateResult = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateResult;
using MasterUpdateStatus = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateStatus;
using MasterUpdateState = TelroTo.OnlineServiceProxy.Models.Master.Updates.UpdateState;
using MasterPrerequisiteUpdate = TelroTo.OnlineServiceProxy.Models.Master.Updates.PrerequisiteUpdate;
using MasterMicrosoftUpdate = TelroTo.OnlineServiceProxy.Models.Master.Updates.MicrosoftUpdate;
using MasterSecurityCenter = TelroTo.OnlineServiceProxy.Models.Master.Products.SecurityCenter;
using MasterMicrosoftProduct = TelroTo.OnlineServiceProxy.Models.Master.Products.MicrosoftProduct;
using MasterWindows = TelroTo.OnlineServiceProxy.Models.Master.Products.Windows;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Common.Resources;
using Token = TelroTo.Business.Model.Authentication.UpdateService.Token;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Define auto mapper profile administration
    /// </summary>
    public class OnlineProxyAutoMapperProfile : Profile
    {
        /// <summary>
        /// construtor
        /// </summary>
        public OnlineProxyAutoMapperProfile()
        {
            // A null Version becomes null instead of failing on ToString; otherwise the dotted
            // form is produced, e.g. Version 1.2.3 gives "1.2.3".
            CreateMap<Version, string>().ConvertUsing(version => version == null ? null : version.ToString());
            // Parsing never throws: a null, empty or malformed string yields null, e.g. "1.2.3"
            // gives Version 1.2.3 while "abc" gives null. GpackConfigurationConverter relies on
            // this map when it turns application version strings into versions.
            CreateMap<string, Version>().ConvertUsing((s, destination) => Version.TryParse(s, out Version version) ? version : null);

            // Each Configure method adds the maps for one area. The network, master, slave, Gus
            // and blob option maps all include the ServiceOptions to ProxyOptions pair registered
            // by ConfigureCommonModels.
            ConfigureCommonModels();
            ConfigureOnlineModels();
            ConfigureMasterModels();
            ConfigureSlaveModels();
            ConfigureGusModels();
            ConfigureBlobModels();
            ConfigureNetworkModels();
        }

        private void ConfigureCommonModels()
        {
            // Base options map. The area-specific options maps name this pair in IncludeBase, so
            // the shared settings are copied by one set of rules.
            CreateMap<TelroTo.Business.Model.ServiceOptions.ServiceOptions, ProxyOptions>();
        }

        private void ConfigureNetworkModels()
        {
            // Network options map to the nested Helper.NetworkProxyOptions type and inherit the
            // shared option members from the base map.
            CreateMap<NetworkServiceOptions, Helper.NetworkProxyOptions>()
                .IncludeBase<TelroTo.Business.Model.ServiceOptions.ServiceOptions, ProxyOptions>();
        }

        private void ConfigureOnlineModels()
        {
            // ClientId is ignored, so the mapped request keeps the destination's own value for it
            // instead of a value copied from the business request; the refreshed-token request
            // below follows the same rule.
            CreateMap<GetTokenRequest, Online.Authentication.GetTokenRequest>()
                .ForMember(x => x.ClientId, opt => opt.Ignore());

            CreateMap<GetRefreshedTokenRequest, Online.Authentication.GetRefreshedTokenRequest>()
                .ForMember(x => x.ClientId, opt => opt.Ignore());

            // The upgrade parameters, error code and log entry maps use plain member-name
            // matching.
            CreateMap<SystemUpgradeParameters, Online.SystemUpgradeParameters>();

            CreateMap<GusErrorCode, Online.GusErrorCode>();

            // Renames item fields to the online report shape: Id to GpackId, Name to GpackName,
            // Hash to Key, and the installed and target version strings to InitialVersion and
            // UpdateVersion.
            CreateMap<GpackItem, Online.ItemInstallationResult>()
                .ForMember(x => x.GpackId, opt => opt.MapFrom(y => y.Id))
                .ForMember(x => x.GpackName, opt => opt.MapFrom(y => y.Name))
                .ForMember(dest => dest.Key, opt => opt.MapFrom(src => src.Hash))
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.Type))
                .ForMember(dest => dest.InitialVersion, opt => opt.MapFrom(src => src.InstalledVersionString))
                .ForMember(dest => dest.UpdateVersion, opt => opt.MapFrom(src => src.VersionString))
                .ForMember(dest => dest.State, opt => opt.MapFrom((src, dest) =>
                {
                    // Only three progress values have a direct match. Every other value, such as
                    // NotStarted or Unknown, is reported as Failure, so an item that did not reach
                    // a success state is never reported as succeeded.
                    switch (src.InstallationState)
                    {
                        case InstallationProgress.Success:
                            return Online.InstallationState.Success;
                        case InstallationProgress.Failure:
                            return Online.InstallationState.Failure;
                        // A success that needs a reboot becomes RequireReboot rather than Success.
                        case InstallationProgress.SuccessRebootRequired:
                            return Online.InstallationState.RequireReboot;
                        default:
                            return Online.InstallationState.Failure;
                    }
                }))
                .ForMember(dest => dest.Details, opt => opt.MapFrom(src => src.InstallationSteps));

            // Flattens the nested Items.Items collection into ItemInstallationResults; AutoMapper
            // maps each element with the element map it finds for that element's type.
            CreateMap<InstallationRequest, Online.InstallationResult>()
                .ForMember(dest => dest.Timestamp, opt => opt.MapFrom(src => src.Timestamp))
                .ForMember(dest => dest.ItemInstallationResults, opt => opt.MapFrom(src => src.Items.Items));

            CreateMap<OnlineLogEntry, Online.GusLog>();

            // Product hierarchy for the online service. Each derived map names its parent with
            // IncludeBase, so base members are mapped by one rule and the derived maps add only
            // their own members.
            CreateMap<Business.Model.Products.Product, Product>();
            CreateMap<Business.Model.Products.LantedorProduct, Online.Products.LantedorProduct>()
                .IncludeBase<Business.Model.Products.Product, Product>();
            // InstalledFeatures is sent as one comma-separated string, e.g. features A and B
            // become "A,B", and an empty collection becomes an empty string.
            CreateMap<Business.Model.Products.SecurityCenter, SecurityCenter>()
                .IncludeBase<Business.Model.Products.LantedorProduct, Online.Products.LantedorProduct>()
                .ForMember(dst => dst.InstalledFeatures, opt => opt.MapFrom(src => string.Join(",", src.InstalledFeatures)));
            CreateMap<Business.Model.Products.MicrosoftProduct, Online.Products.MicrosoftProduct>()
                .IncludeBase<Business.Model.Products.Product, Product>();
            CreateMap<Business.Model.Products.Windows, Online.Products.Windows>()
                .IncludeBase<Business.Model.Products.MicrosoftProduct, Online.Products.MicrosoftProduct>();
            CreateMap<Business.Model.Products.GenericProduct, Online.Products.GenericProduct>()
                .IncludeBase<Business.Model.Products.Product, Product>();

            // Machine information and update request models map by matching member names.
            CreateMap<MachineInformation, Online.Updates.MachineInformation>();
            CreateMap<GetUpdatesRequest, Online.Updates.GetUpdatesRequest>();
            CreateMap<GetValidUpdatesRequest, Online.Updates.GetValidUpdatesRequest>();

            // Update and authentication service options map straight to ProxyOptions without
            // IncludeBase.
            CreateMap<UpdateWebServiceOptions, ProxyOptions>();
            CreateMap<AuthenticationServiceOptions, ProxyOptions>();


            // Token is built through its constructor from the access and refresh token fields
            // rather than by member assignment.
            CreateMap<Online.Authentication.Token, Token>()
                .ConstructUsing((src, dest) => new Token(src.access_token, src.refresh_token));

            CreateMap<Online.Updates.UpdateType, Business.Model.Updates.UpdateType>();
            CreateMap<Online.Updates.UpdateSeverity, Business.Model.Updates.UpdateSeverity>();

            // Online update enums and options information map by name. The OptionsInfo resolvers
            // below call the options information map through the static Mapper.
            CreateMap<Online.Updates.UpdateOptions, Business.Model.Updates.UpdateOptions>();
            CreateMap<Online.Updates.UpdateOptionsInformation, Business.Model.Updates.UpdateOptionsInformation>();

            CreateMap<Online.Updates.PrerequisiteUpdate, Business.Model.Updates.PrerequisiteUpdate>();
            // State is ignored, so online data never sets the business update state. The entries
            // that GpackConfigurationConverter synthesizes set State explicitly.
            CreateMap<Online.Updates.Update, Update>()
                .ForMember(x => x.State, opt => opt.Ignore());
            // When OptionsInfo is missing or its Options is Unknown, a default that allows
            // Download, Update and Restart with an empty message is substituted. Otherwise the
            // received info is mapped through the static Mapper. Example: a null OptionsInfo gives
            // Options = Download | Update | Restart and Message = "".
            CreateMap<Online.Updates.LantedorUpdate, LantedorUpdate>()
                .IncludeBase<Online.Updates.Update, Update>()
                .ForMember(dst => dst.OptionsInfo,
                    opt => opt.MapFrom((update, dest) => update.OptionsInfo != null && update.OptionsInfo.Options != Online.Updates.UpdateOptions.Unknown ? Mapper.Map<Online.Updates.UpdateOptionsInformation, Business.Model.Updates.UpdateOptionsInformation>(update.OptionsInfo) : new UpdateOptionsInformation()
                    {
                        Options = Business.Model.Updates.UpdateOptions.Download | Business.Model.Updates.UpdateOptions.Update | Business.Model.Updates.UpdateOptions.Restart,
                        Message = string.Empty
                    }));
            CreateMap<Online.Updates.MicrosoftUpdate, MicrosoftUpdate>()
                .IncludeBase<Online.Updates.Update, Update>();
            // Same rule as the LantedorUpdate map, but the Windows fallback allows only Update and
            // carries the STE_UPDATE_USING_BUILT_IN_WINDOWS_UPDATE_SERVICE resource text. These
            // updates therefore get no Download or Restart option by default.
            CreateMap<Online.Updates.WindowsUpdate, WindowsUpdate>()
                .IncludeBase<Online.Updates.MicrosoftUpdate, MicrosoftUpdate>()
                .ForMember(dst => dst.OptionsInfo,
                    opt => opt.MapFrom((update, dest) => update.OptionsInfo != null && update.OptionsInfo.Options != Online.Updates.UpdateOptions.Unknown ? Mapper.Map<Online.Updates.UpdateOptionsInformation, Business.Model.Updates.UpdateOptionsInformation>(update.OptionsInfo) : new UpdateOptionsInformation()
                    {
                        Options = Business.Model.Updates.UpdateOptions.Update,
                        Message = CommonResources.STE_UPDATE_USING_BUILT_IN_WINDOWS_UPDATE_SERVICE
                    }));
            CreateMap<Online.Updates.GenericUpdate, GenericUpdate>()
                .IncludeBase<Online.Updates.Update, Update>();

            // Converts severity to alert level case by case. Any value other than Information,
            // Warning or Error becomes Unknown instead of failing.
            CreateMap<Online.Updates.CompatibilityAlertSeverity, AlertLevel>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case Online.Updates.CompatibilityAlertSeverity.Information:
                            return AlertLevel.Information;
                        case Online.Updates.CompatibilityAlertSeverity.Warning:
                            return AlertLevel.Warning;
                        case Online.Updates.CompatibilityAlertSeverity.Error:
                            return AlertLevel.Error;
                        default:
                            return AlertLevel.Unknown;
                    }
                });

            // Level is taken from Severity, so it passes through the severity converter above.
            CreateMap<Online.Updates.CompatibilityAlert, Business.Model.Alerts.CompatibilityAlert>()
                .ForMember(x => x.Level, opt => opt.MapFrom(y => y.Severity));

            // A custom converter is needed because the conversion builds extra update entries from
            // ApplicationContent besides mapping members.
            CreateMap<Online.Updates.GpackConfiguration, Business.Model.Updates.GpackConfiguration>()
                .ConvertUsing<GpackConfigurationConverter>();

            CreateMap<UpgradeScLicenseRequest, Online.UpgradeScLicenseRequest>();
            CreateMap<RefreshScLicenseRequest, Online.RefreshScLicenseRequest>();

            // Gpack, blueprint and release types map by matching member names.
            CreateMap<Online.Updates.Gpack, Business.Model.Gpacks.Gpack>();

            CreateMap<Online.Products.ProductBlueprint, Business.Model.Products.ProductBlueprint>(); 
            CreateMap<Online.Products.ProductRelease, Business.Model.ProductReleases.ProductRelease>(); 
        }

        private void ConfigureMasterModels()
        {
            // Enrollment state maps in both directions, so it can be sent to the master and read
            // back from it.
            CreateMap<Master.SlaveEnrollmentState, Business.Model.SlaveEnrollmentState>();
            CreateMap<Business.Model.SlaveEnrollmentState, Master.SlaveEnrollmentState>();

            CreateMap<Business.Model.SlaveEnrollmentRequest, Master.SlaveEnrollmentRequest>();

            // IsLocal and Certificate are ignored, so a request read from the master leaves both
            // members untouched by the map.
            CreateMap<Master.SlaveEnrollmentRequest, Business.Model.SlaveEnrollmentRequest>()
                .ForMember(dst => dst.IsLocal, opt => opt.Ignore())
                .ForMember(dst => dst.Certificate, opt => opt.Ignore());

            // The certificate is sent as its raw encoded bytes; a null certificate gives a null
            // byte array.
            CreateMap<X509Certificate2, Master.SlaveCertificate>()
                .ForMember(dst => dst.Certificate, opt => opt.MapFrom(src => src != null ? src.RawData : null));

            // Version is sent as text, and a null version stays null.
            CreateMap<GusState, Master.States.GusState>()
                .ForMember(dst => dst.Version, opt => opt.MapFrom(src => src.Version != null ? src.Version.ToString() : null));

            CreateMap<TelroTo.Common.UpdateServiceState, Master.States.UpdateServiceState>();

            // Same product hierarchy as the online section but targeting the master models. The
            // SecurityCenter map here has no custom member rules.
            CreateMap<Business.Model.Products.Product, MasterProduct>();
            CreateMap<Business.Model.Products.LantedorProduct, Master.Products.LantedorProduct>()
                .IncludeBase<Business.Model.Products.Product, MasterProduct>();
            CreateMap<Business.Model.Products.SecurityCenter, MasterSecurityCenter>()
                .IncludeBase<Business.Model.Products.LantedorProduct, Master.Products.LantedorProduct>();
            CreateMap<Business.Model.Products.MicrosoftProduct, MasterMicrosoftProduct>()
                .IncludeBase<Business.Model.Products.Product, MasterProduct>();
            CreateMap<Business.Model.Products.Windows, MasterWindows>()
                .IncludeBase<Business.Model.Products.MicrosoftProduct, MasterMicrosoftProduct>();
            CreateMap<Business.Model.Products.GenericProduct, Master.Products.GenericProduct>()
                .IncludeBase<Business.Model.Products.Product, MasterProduct>();
            
            // Update enums and update classes map by name to their master counterparts; each
            // derived update map includes the master base Update map.
            CreateMap<Business.Model.Updates.UpdateOptions, MasterUpdateOptions>();
            CreateMap<Business.Model.Updates.UpdateOperation, MasterUpdateOperation>();
            CreateMap<Business.Model.Updates.UpdateStatus, MasterUpdateStatus>();
            CreateMap<Business.Model.Updates.UpdateResult, MasterUpdateResult>();

            CreateMap<Business.Model.Updates.UpdateType, MasterUpdateType>();
            CreateMap<Business.Model.Updates.UpdateSeverity, MasterUpdateSeverity>();
            CreateMap<Business.Model.Updates.UpdateOptionsInformation, MasterUpdateOptionsInformation>();
            CreateMap<Business.Model.Updates.UpdateState, MasterUpdateState>();
            CreateMap<Business.Model.Updates.PrerequisiteUpdate, MasterPrerequisiteUpdate>();
            CreateMap<Business.Model.Updates.Update, Master.Updates.Update>();
            CreateMap<Business.Model.Updates.LantedorUpdate, Master.Updates.LantedorUpdate>()
                .IncludeBase<Business.Model.Updates.Update, Master.Updates.Update>();
            CreateMap<Business.Model.Updates.MicrosoftUpdate, MasterMicrosoftUpdate>()
                .IncludeBase<Business.Model.Updates.Update, Master.Updates.Update>();
            CreateMap<Business.Model.Updates.WindowsUpdate, MasterWindowsUpdate>()
                .IncludeBase<Business.Model.Updates.MicrosoftUpdate, MasterMicrosoftUpdate>();
            CreateMap<Business.Model.Updates.GenericUpdate, MasterGenericUpdate>()
                .IncludeBase<Business.Model.Updates.Update, Master.Updates.Update>();

            // Compatibility alerts and diagnostic alerts both map into the single master Alert
            // type.
            CreateMap<Business.Model.Alerts.AlertLevel, Master.Alerts.AlertLevel>();            
            CreateMap<Business.Model.Alerts.CompatibilityAlert, Master.Alerts.Alert>();
            CreateMap<Business.Model.Alerts.DiagnosticAlert, Master.Alerts.Alert>();

            CreateMap<TelroTo.Business.Model.ServiceOptions.MasterServiceOptions, Master.MasterProxyOptions>()
                .IncludeBase<TelroTo.Business.Model.ServiceOptions.ServiceOptions, ProxyOptions>();

            // Uses an instance of the nested converter, which turns each installation request into
            // one update result.
            CreateMap<InstallationRequests, IEnumerable<Master.UpdateResults.UpdateResult>>().ConvertUsing(new InstallationRequestsToUpdateResultsConverter());
        }

        private void ConfigureSlaveModels()
        {
            // Slave options inherit the shared option members from the base options map.
            CreateMap<SlaveServiceOptions, Slave.Recruitment.SlaveProxyOptions>()
                .IncludeBase<TelroTo.Business.Model.ServiceOptions.ServiceOptions, ProxyOptions>();

            CreateMap<Business.Model.Recruitment.RecruitmentRequest, Slave.Recruitment.RecruitmentRequest>();
        }

        private void ConfigureGusModels()
        {
            // The Gus item map copies members by name. The wrapper map below adds a file-name
            // regex derived from the item's download URL.
            CreateMap<Business.Model.Items.GpackItem, Gus.GpackItem>();

            CreateMap<GpackItemAndRegexWrapper, Gus.GpackItemAndRegexWrapper>()
                .ForMember(dst => dst.GpackNameRegex, opt =>
                    opt.MapFrom((x, dest) =>
                    {
                        // The Gpack Name must match with the Item downloaded, to do so we must get the file name from the download url
                        var downloadUrl = x?.GpackItem?.DownloadUrl;
                        // A missing or whitespace-only URL gives a null regex.
                        if (string.IsNullOrWhiteSpace(downloadUrl))
                            return null;

                        // Decoding first means percent-encoded characters are matched as the plain
                        // file name, e.g. files/My%20Pack.zip becomes files/My Pack.zip.
                        downloadUrl = WebUtility.UrlDecode(downloadUrl);
                        // GetFileName keeps the text after the last separator, here My Pack.zip. A
                        // URL that ends with a slash gives an empty name and so a null regex.
                        var fileName = Path.GetFileName(downloadUrl);

                        if (string.IsNullOrWhiteSpace(fileName))
                            return null;

                        // Escaping makes dots, spaces and other regex metacharacters literal, and
                        // the anchors added below force a whole-name match. My Pack.zip becomes
                        // ^My\ Pack\.zip$, so My Pack.zip.bak does not match.
                        var escapedString = Regex.Escape(fileName);

                        return "^" + escapedString + "$";
                    }));

            // Gus options inherit the shared option members from the base options map.
            CreateMap<GusServiceOptions, Gus.GusProxyOptions>()
                .IncludeBase<TelroTo.Business.Model.ServiceOptions.ServiceOptions, ProxyOptions>();

            CreateMap<Gus.CurrentDownloadInfo, Business.Model.CurrentDownloadInfo>();
        }

        private void ConfigureBlobModels()
        {
            CreateMap<BlobServiceOptions, ProxyOptions>()
                .IncludeBase<TelroTo.Business.Model.ServiceOptions.ServiceOptions, ProxyOptions>();

            CreateMap<Business.Model.WebProxy, WebProxy>();
            // The credential Key becomes Password; the other members map by name.
            CreateMap<GusServiceUserCredentials, UserCredentials>()
                .ForMember(x => x.Password, opt => opt.MapFrom(y => y.Key));
        }

        /// <summary>
        /// Builds the business GpackConfiguration from the online one. Alerts and regular updates
        /// are mapped through the static Mapper, then the application and the self-updater
        /// described by ApplicationContent are appended as synthesized LantedorUpdate entries.
        /// </summary>
        private class GpackConfigurationConverter : ITypeConverter<Online.Updates.GpackConfiguration, Business.Model.Updates.GpackConfiguration>
        {
            public Business.Model.Updates.GpackConfiguration Convert(Online.Updates.GpackConfiguration source, Business.Model.Updates.GpackConfiguration destination, ResolutionContext context)
            {
                // A null source gives a fresh configuration that holds only its constructor
                // defaults, so the caller gets an object rather than null.
                var result = new Business.Model.Updates.GpackConfiguration();
                if (source == null)
                    return result;

                // CompatibilityAlerts keeps its default value when the source has no alerts.
                if (source.CompatibilityAlerts != null)
                {
                    var compatibilityAlerts = AutoMapper.Mapper.Map<IEnumerable<Online.Updates.CompatibilityAlert>, IEnumerable<Business.Model.Alerts.CompatibilityAlert>>(source.CompatibilityAlerts);

                    result.CompatibilityAlerts = compatibilityAlerts;
                }

                // Updates is assigned before the loop, so a non-null source always yields a list,
                // which may be empty. The synthesized entries below are added to this same list.
                var gpacksItems = new List<Update>();
                result.Updates = gpacksItems;
                if (source.Updates != null)
                {
                    foreach (var update in source.Updates)
                    {
                        // Each online update maps through the map registered for
                        // Online.Updates.Update to Update, and null results are dropped.
                        var res = AutoMapper.Mapper.Map<Online.Updates.Update, Update>(update);
                        if (res != null)
                        {
                            gpacksItems.Add(res);
                        }
                    }
                }

                // Without ApplicationContent, only the mapped updates are returned.
                if (source.ApplicationContent == null)
                    return result;

                if (source.ApplicationContent.Application != null)
                {
                    // The application becomes a LantedorUpdate of type UpdateService with Critical
                    // severity and the options Download, Update and Restart. A version string that
                    // does not parse leaves Version null through the string-to-Version map.
                    var updaterUpdate = new LantedorUpdate();
                    updaterUpdate.Id = source.ApplicationContent.GpackId;
                    updaterUpdate.Hash = source.ApplicationContent.Application.Hash;
                    updaterUpdate.Name = source.ApplicationContent.Application.Name;
                    updaterUpdate.DisplayName = null;
                    updaterUpdate.Version = AutoMapper.Mapper.Map<string, Version>(source.ApplicationContent.Application.Version);
                    updaterUpdate.Type = UpdateType.UpdateService;
                    updaterUpdate.Severity = UpdateSeverity.Critical;
                    // Id, download URL, release notes URL, file size and the required flag come
                    // from ApplicationContent, so both synthesized entries share them. Only Hash,
                    // Name, Version, Type and ProductId differ between the two entries.
                    updaterUpdate.DownloadUrl = source.ApplicationContent.DownloadUrl;
                    updaterUpdate.ReleaseNotesUrl = source.ApplicationContent.ReleaseNotesUrl;
                    updaterUpdate.Prerequisite = null;
                    updaterUpdate.IsUpdateRequired = source.ApplicationContent.IsUpdateRequired;
                    updaterUpdate.OptionsInfo = new UpdateOptionsInformation()
                    {
                        Options = Business.Model.Updates.UpdateOptions.Download | Business.Model.Updates.UpdateOptions.Update | Business.Model.Updates.UpdateOptions.Restart
                    };
                    // State is set here because the Update map ignores it.
                    updaterUpdate.State = new UpdateState();
                    updaterUpdate.FileSize = source.ApplicationContent.FileSize;
                    updaterUpdate.ProductId = source.ApplicationContent.Application.ProductId;

                    gpacksItems.Add(updaterUpdate);
                }

                // The self-updater is built the same way but typed SelfUpdater. When both parts
                // exist, the list ends with the application entry followed by the self-updater
                // entry.
                if (source.ApplicationContent.SelfUpdater != null)
                {
                    var selfUpdaterUpdate = new LantedorUpdate();
                    selfUpdaterUpdate.Id = source.ApplicationContent.GpackId;
                    selfUpdaterUpdate.Hash = source.ApplicationContent.SelfUpdater.Hash;
                    selfUpdaterUpdate.Name = source.ApplicationContent.SelfUpdater.Name;
                    selfUpdaterUpdate.DisplayName = null;
                    selfUpdaterUpdate.Version = AutoMapper.Mapper.Map<string, Version>(source.ApplicationContent.SelfUpdater.Version);
                    selfUpdaterUpdate.Type = UpdateType.SelfUpdater;
                    selfUpdaterUpdate.Severity = UpdateSeverity.Critical;
                    selfUpdaterUpdate.DownloadUrl = source.ApplicationContent.DownloadUrl;
                    selfUpdaterUpdate.ReleaseNotesUrl = source.ApplicationContent.ReleaseNotesUrl;
                    selfUpdaterUpdate.Prerequisite = null;
                    selfUpdaterUpdate.IsUpdateRequired = source.ApplicationContent.IsUpdateRequired;
                    selfUpdaterUpdate.OptionsInfo = new UpdateOptionsInformation()
                    {
                        Options = Business.Model.Updates.UpdateOptions.Download | Business.Model.Updates.UpdateOptions.Update | Business.Model.Updates.UpdateOptions.Restart
                    };
                    selfUpdaterUpdate.State = new UpdateState();
                    selfUpdaterUpdate.FileSize = source.ApplicationContent.FileSize;
                    selfUpdaterUpdate.ProductId = source.ApplicationContent.SelfUpdater.ProductId;

                    gpacksItems.Add(selfUpdaterUpdate);
                }

                return result;
            }
        }

        /// <summary>
        /// Turns stored installation requests into master update results: one UpdateResult per
        /// request, with one detail per item of that request.
        /// </summary>
        private class InstallationRequestsToUpdateResultsConverter : ITypeConverter<InstallationRequests, IEnumerable<Master.UpdateResults.UpdateResult>>
        {
            public IEnumerable<Master.UpdateResults.UpdateResult> Convert(InstallationRequests source, IEnumerable<Master.UpdateResults.UpdateResult> destination, ResolutionContext context)
            {
                var results = new List<Master.UpdateResults.UpdateResult>();
                // A null source gives an empty list rather than null.
                if (source == null)
                    return results;

                foreach (var request in source.InstallationRequestsList)
                {
                    // Timestamp is carried over. Operation is Download for download-only requests
                    // and Install otherwise.
                    var result = new Master.UpdateResults.UpdateResult()
                    {
                        Timestamp = request.Timestamp,
                        Operation = request.IsDownloadOnly ? Master.UpdateResults.UpdateOperation.Download : Master.UpdateResults.UpdateOperation.Install
                    };

                    var updateResultItems = new List<Master.UpdateResults.UpdateResultDetail>();

                    foreach (var item in request.Items.Items)
                    {
                        // Version is sent as text, or null when absent. The per-item outcome comes
                        // from GetUpdateResult, which checks the preparation flag before the
                        // progress value.
                        var resultItems = new Master.UpdateResults.UpdateResultDetail()
                        {
                            ProductId = item.ProductId,
                            Name = item.Name,
                            Details = item.InstallationResultDetail,
                            Version = item.Version?.ToString(),
                            UpdateResult = GetUpdateResult(item.InstallationState, item.PreparationFailed)
                        };
                        updateResultItems.Add(resultItems);
                    }

                    result.UpdateResultDetails = updateResultItems;
                    results.Add(result);
                }

                return results;
            }
        }

        /// <summary>
        /// Maps an item type to the master update type. SecurityCenterUnknown and SecurityCenterSr
        /// both give SecurityCenterSr, and SecurityCenterCuUpgrade gives SecurityCenterCu.
        /// InstallerTool, ScanSdk and any unlisted value give None.
        /// </summary>
        private static Master.UpdateResults.UpdateType GetUpdateType(GpackItemType gpackItemType)
        {
            switch (gpackItemType)
            {
                case GpackItemType.SecurityCenterUnknown:
                    return Master.UpdateResults.UpdateType.SecurityCenterSr;
                case GpackItemType.SecurityCenterSr:
                    return Master.UpdateResults.UpdateType.SecurityCenterSr;
                case GpackItemType.SecurityCenterCuUpgrade:
                    return Master.UpdateResults.UpdateType.SecurityCenterCu;
                case GpackItemType.Talrorix:
                    return Master.UpdateResults.UpdateType.Talrorix;
                case GpackItemType.Patroller:
                    return Master.UpdateResults.UpdateType.Patroller;
                case GpackItemType.UpdateService:
                    return Master.UpdateResults.UpdateType.LantedorUpdateService;
                case GpackItemType.SelfUpdater:
                    return Master.UpdateResults.UpdateType.LantedorSelfUpdater;
                case GpackItemType.Sam:
                    return Master.UpdateResults.UpdateType.SystemAvailabilityMonitor;
                case GpackItemType.SecurityCentersdk:
                    return Master.UpdateResults.UpdateType.SecurityCenterSdk;
                case GpackItemType.InstallerTool:
                    return Master.UpdateResults.UpdateType.None;
                case GpackItemType.SecurityCenterMobile:
                    return Master.UpdateResults.UpdateType.SecurityCenterMobile;
                case GpackItemType.Plugin:
                    return Master.UpdateResults.UpdateType.Plugin;
                case GpackItemType.Windows:
                    return Master.UpdateResults.UpdateType.Windows;
                case GpackItemType.ScanSdk:
                    return Master.UpdateResults.UpdateType.None;
                case GpackItemType.Firmware:
                    return Master.UpdateResults.UpdateType.Firmware;
                case GpackItemType.StreamvaultControlPanel:
                    return Master.UpdateResults.UpdateType.StreamvaultControlPanel;
                default:
                    return Master.UpdateResults.UpdateType.None;
            }
        }

        /// <summary>
        /// Derives a per-item outcome. A failed preparation takes precedence over any progress
        /// value, so preparationFailed = true together with Success still gives Failure.
        /// </summary>
        private static Master.UpdateResults.UpdateOperationResult GetUpdateResult(InstallationProgress installationProgress, bool preparationFailed)
        {
            if (preparationFailed)
            {
                return Master.UpdateResults.UpdateOperationResult.Failure;
            }

            // Otherwise the progress value decides. NotStarted and unlisted values give None,
            // Success gives Success, Failure gives Failure, and SuccessRebootRequired gives
            // Warning, so a pending reboot is flagged without counting as a failure.
            switch (installationProgress)
            {
                case InstallationProgress.Unknown:
                    return Master.UpdateResults.UpdateOperationResult.Success;
                case InstallationProgress.NotStarted:
                    return Master.UpdateResults.UpdateOperationResult.None;
                case InstallationProgress.Success:
                    return Master.UpdateResults.UpdateOperationResult.Success;
                case InstallationProgress.Failure:
                    return Master.UpdateResults.UpdateOperationResult.Failure;
                case InstallationProgress.SuccessRebootRequired:
                    return Master.UpdateResults.UpdateOperationResult.Warning;
                default:
                    return Master.UpdateResults.UpdateOperationResult.None;
            }
        }
    }
}

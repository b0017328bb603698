/*
 * Registers AutoMapper maps that translate between the web API models (V1, V2 and proxy variants)
 * and the business models, in both directions where both lines are present. Most maps copy members
 * by matching name; others rename members, ignore members the source lacks, or build the target by
 * hand. Download states collapse a business status and result into a single API status. V1
 * product, update and update-result models are filtered against type blacklists and then converted
 * in two steps, first to V2 models and then to business models, so each business map exists once.
 * These chained conversions call the static AutoMapper.Mapper when a mapping runs, so that static
 * mapper must already hold these maps at that time.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Notifications;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Web.Model.Api;
using TelroTo.Web.Model.Api.V1.DownloadRequests;
using TelroTo.Web.Model.Api.V1.Notifications;
using TelroTo.Web.Model.Api.V1.Proxy;
using TelroTo.Web.Model.Api.V1.SecurityCenter.Client;
using TelroTo.Web.Model.Api.V1.SecurityCenterAddons.Installer;
using TelroTo.Web.Model.Api.V1.Settings.Password;
using TelroTo.Web.Model.Api.V1.Slaves.Enrollments;
using TelroTo.Web.Model.Api.V1.Slaves.Products;
using TelroTo.Web.Model.Api.V1.Slaves.States;
using TelroTo.Web.Model.Api.V1.Slaves.UpdateResults;
using TelroTo.Web.Model.Api.V1.Test;
using CheckForUpdateProductResult = TelroTo.Web.Model.Api.V1.Test.CheckForUpdateProductResult;
using DownloadResult = TelroTo.Business.Model.DownloadRequests.DownloadResult;
using DownloadState = TelroTo.Business.Model.DownloadRequests.DownloadState;
using DownloadStatus = TelroTo.Business.Model.DownloadRequests.DownloadStatus;
using InitializePasswordRequest = TelroTo.Web.Model.Api.V1.Settings.Password.InitializePasswordRequest;
using InstallationRequest = TelroTo.Web.Model.Api.InstallationRequest;
using Notification = TelroTo.Web.Model.Api.V1.Notifications.Notification;
using NotificationSeverity = TelroTo.Web.Model.Api.V1.Notifications.NotificationSeverity;
using NotificationType = TelroTo.Web.Model.Api.V1.Notifications.NotificationType;
using ProductUpdate = TelroTo.Web.Model.Api.ProductUpdate;
using UpdateResults = TelroTo.Web.Model.Api.V1.Slaves.UpdateResults;
using UpdateType = TelroTo.Web.Model.Api.V1.Slaves.Updates.UpdateType;
using V1DownloadRequests = TelroTo.Web.Model.Api.V1.DownloadRequests;
using V1Notifications = TelroTo.Web.Model.Api.V1.Notifications;
using V1Products = TelroTo.Web.Model.Api.V1.Slaves.Products;
using V1Updates = TelroTo.Web.Model.Api.V1.Slaves.Updates;
using V2Notifications = TelroTo.Web.Model.Api.V2.Notifications;
using V2Products = TelroTo.Web.Model.Api.V2.Slaves.Products;
using V2SecurityCenter = TelroTo.Web.Model.Api.V2.SecurityCenter;
using V2Updates = TelroTo.Web.Model.Api.V2.Slaves.Updates;
using V2UpdateResults = TelroTo.Web.Model.Api.V2.Slaves.UpdateResults;

#endregion

namespace TelroTo.Web.Proxy
{
    public partial class WebProxyAutoMapperProfile : Profile
    {
        /// <summary>
        /// Adds every API-model map to this profile; maps are only recorded here and take effect
        /// once the configuration containing this profile is built.
        /// </summary>
        private void ConfigureApiModels()
        {
            // SecurityCenter credentials become the config tool credentials; all other members are
            // matched by name.
            CreateMap<InitializeMainPasswordRequest, InitializeMasterPasswordRequest>()
                .ForMember(dst => dst.ConfigToolUsername, opt => { opt.MapFrom(src => src.SecurityCenterUsername); })
                .ForMember(dst => dst.ConfigToolUserPassword,
                    opt => { opt.MapFrom(src => src.SecurityCenterPassword); });
            // Windows credentials become the domain credentials; all other members are matched by
            // name.
            CreateMap<InitializeGusPasswordRequest, InitializeStandalonePasswordRequest>()
                .ForMember(dst => dst.DomainUsername, opt => { opt.MapFrom(src => src.WindowsUsername); })
                .ForMember(dst => dst.DomainUserPassword, opt => { opt.MapFrom(src => src.WindowsPassword); });

            // Settings map both ways by member name, so a member renamed on one side stops copying
            // in both directions.
            CreateMap<Business.Model.Settings, Web.Model.Api.Settings>();
            CreateMap<Web.Model.Api.Settings, Business.Model.Settings>();

            // ServiceUser maps both ways by member name, with the same renaming risk as Settings.
            CreateMap<Business.Model.ServiceUser, Web.Model.Api.ServiceUser>();
            CreateMap<Web.Model.Api.ServiceUser, Business.Model.ServiceUser>();

            CreateMap<Business.Model.Products.Product, Web.Model.Api.Product>();

            // The business Id becomes GpackId and DisplayName becomes Name; PrerequisiteGpackIds
            // is ignored, so it keeps the default of a new ProductUpdate and configuration
            // validation does not flag it.
            CreateMap<Business.Model.Updates.Update, ProductUpdate>()
                .ForMember(dst => dst.GpackId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => src.DisplayName))
                .ForMember(dst => dst.PrerequisiteGpackIds, opt => opt.Ignore());

            // The same UpdateRequest source feeds two API shapes; they differ only in how State is
            // worked out from the whole request, here by MapDownloadRequestState.
            CreateMap<Business.Model.Updates.UpdateRequest, Web.Model.Api.DownloadRequest>()
                .ForMember(dst => dst.State, opt => opt.MapFrom((src, dest) => MapDownloadRequestState(src)));

            // State is worked out by MapInstallationRequestState instead, so one request can
            // report different download and installation states.
            CreateMap<Business.Model.Updates.UpdateRequest, InstallationRequest>()
                .ForMember(dst => dst.State, opt => opt.MapFrom((src, dest) => MapInstallationRequestState(src)));

            CreateMap<Business.Model.Notifications.Notification, Notification>();
            // IncludeBase makes this map reuse the member configuration of the base notification
            // map, so members shared with Notification need no repeated setup.
            CreateMap<Business.Model.Notifications.UpdateNotification, V1Notifications.UpdateNotification>()
                .IncludeBase<Business.Model.Notifications.Notification, Notification>();
            CreateMap<Business.Model.Notifications.NotificationSeverity, NotificationSeverity>();

            CreateMap<Business.Model.Notifications.NotificationType, NotificationType>();
            CreateMap<Business.Model.Updates.UpdateType, V1Notifications.UpdateType>();


            // V2 notifications form a three-level chain: UpdateNotification includes
            // GusNotification, which includes Notification, so configuration on a base map flows
            // down to every level below it.
            CreateMap<Business.Model.Notifications.Notification, V2Notifications.Notification>();
            CreateMap<Business.Model.Notifications.GusNotification, V2Notifications.GusNotification>()
                .IncludeBase<Business.Model.Notifications.Notification, V2Notifications.Notification>();
            CreateMap<Business.Model.Notifications.UpdateNotification, V2Notifications.UpdateNotification>()
                .IncludeBase<Business.Model.Notifications.GusNotification, V2Notifications.GusNotification>();
            CreateMap<Business.Model.Notifications.NotificationSeverity, V2Notifications.NotificationSeverity>();

            CreateMap<Business.Model.Notifications.NotificationType, V2Notifications.NotificationType>();
            CreateMap<Business.Model.Updates.UpdateType, V2Notifications.UpdateType>();

            // Incoming proxy wrapper is mapped by member name into the business wrapper.
            CreateMap<Web.Model.Api.V1.Proxy.GpackItemAndRegexWrapper, Business.Model.GpackItemAndRegexWrapper>();

            // Only members whose names match a proxy GpackItem member are filled; every member
            // listed below is ignored and keeps the default of a new business GpackItem. A member
            // added to the business GpackItem with no proxy counterpart must be ignored here or
            // configuration validation fails.
            CreateMap<Web.Model.Api.V1.Proxy.GpackItem, Business.Model.Items.GpackItem>()
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.GpackLocation, opt => opt.Ignore())
                .ForMember(dest => dest.Hash, opt => opt.Ignore())
                .ForMember(dest => dest.InstallationNeedsReboot, opt => opt.Ignore())
                .ForMember(dest => dest.InstallationResultDetail, opt => opt.Ignore())
                .ForMember(dest => dest.InstallationState, opt => opt.Ignore())
                .ForMember(dest => dest.InstallationSteps, opt => opt.Ignore())
                .ForMember(dest => dest.ErrorCodes, opt => opt.Ignore())
                .ForMember(dest => dest.InstalledVersion, opt => opt.Ignore())
                .ForMember(dest => dest.InstalledVersionString, opt => opt.Ignore())
                .ForMember(dest => dest.IsInstallable, opt => opt.Ignore())
                .ForMember(dest => dest.IsInstalled, opt => opt.Ignore())
                .ForMember(dest => dest.IsPrerequisite, opt => opt.Ignore())
                .ForMember(dest => dest.ItemPath, opt => opt.Ignore())
                .ForMember(dest => dest.Order, opt => opt.Ignore())
                .ForMember(dest => dest.PreparationFailed, opt => opt.Ignore())
                .ForMember(dest => dest.PrerequisiteHash, opt => opt.Ignore())
                .ForMember(dest => dest.PrerequisiteName, opt => opt.Ignore())
                .ForMember(dest => dest.Type, opt => opt.Ignore())
                .ForMember(dest => dest.Validations, opt => opt.Ignore())
                .ForMember(dest => dest.Version, opt => opt.Ignore())
                .ForMember(dest => dest.VersionString, opt => opt.Ignore())
                .ForMember(dest => dest.NumberOfRebootsDuringInstallation, opt => opt.Ignore())
                .ForMember(dest => dest.Warnings, opt => opt.Ignore())
                .ForMember(dest => dest.FileSize, opt => opt.Ignore())
                .ForMember(dest => dest.ProductId, opt => opt.Ignore());

            CreateMap<Common.GusType, TelroTo.Web.Model.Api.V1.Proxy.GusType>();

            // A new ProxyDownloadRequest is built with only Download.Id taken from GpackId; every
            // other member of the entry is dropped.
            CreateMap<Web.Model.Api.V1.Proxy.DownloadRequestEntry, ProxyDownloadRequest>()
                .ConvertUsing(src => new ProxyDownloadRequest
                {
                    Download = new TelroTo.Business.Model.DownloadRequests.Download {Id = src.GpackId}
                });

            CreateMap<Business.Model.DownloadRequests.DownloadRequest, Web.Model.Api.V1.Proxy.DownloadRequest>();

            // Collapses a business status and result into a single proxy status, starting from
            // NotStarted and copying ProgressPercentage unchanged. Examples: Running gives
            // Running; Canceling gives Canceled; Completed with Success gives Succeeded; Completed
            // with Failure gives Failed. Completed with any other result, or any other status,
            // stays NotStarted.
            CreateMap<DownloadState, Web.Model.Api.V1.Proxy.DownloadState>().ConvertUsing((src, dest) =>
            {
                var downloadState = new Web.Model.Api.V1.Proxy.DownloadState
                {
                    Status = Web.Model.Api.V1.Proxy.DownloadStatus.NotStarted,
                    ProgressPercentage = src.ProgressPercentage
                };

                // The checks are separate ifs, but a status matches at most one of them, so their
                // order does not change the result.
                if (src.Status == DownloadStatus.Running)
                {
                    downloadState.Status = Web.Model.Api.V1.Proxy.DownloadStatus.Running;
                }

                // An in-progress cancel is already reported as Canceled, since the proxy enum is
                // given no separate canceling value here.
                if (src.Status == DownloadStatus.Canceling)
                {
                    downloadState.Status = Web.Model.Api.V1.Proxy.DownloadStatus.Canceled;
                }

                // The result is read only when the download is Completed; a Success or Failure
                // result on a running download is ignored.
                if (src.Status == DownloadStatus.Completed)
                {
                    if (src.Result == DownloadResult.Success)
                    {
                        downloadState.Status = Web.Model.Api.V1.Proxy.DownloadStatus.Succeeded;
                    }
                    else if (src.Result == DownloadResult.Failure)
                    {
                        downloadState.Status = Web.Model.Api.V1.Proxy.DownloadStatus.Failed;
                    }
                }

                return downloadState;
            });

            CreateMap<Business.Model.SecurityCenterUpdate, TelroTo.Web.Model.Api.V1.SecurityCenter.Client.SecurityCenterUpdate>();

            // The three V2 members with no V1 source are ignored and keep their V2 defaults, so a
            // V1 caller always gets those defaults.
            CreateMap<TelroTo.Web.Model.Api.V1.SecurityCenter.Installer.ScInstallationArguments, V2SecurityCenter.Installer.ScInstallationArguments>()
                .ForMember(dest => dest.CheckForUpdates, opt => opt.Ignore())
                .ForMember(dest => dest.CollectionPolicy, opt => opt.Ignore())
                .ForMember(dest => dest.IsScGusIntegrationEnabled, opt => opt.Ignore());

            CreateMap<TelroTo.Web.Model.Api.V1.SecurityCenter.Installer.InstallationErrorCode, V2SecurityCenter.Installer.InstallationErrorCode>();

            // Together with the map above, V1 installer arguments reach the business model in two
            // steps, through the V2 model.
            CreateMap<V2SecurityCenter.Installer.ScInstallationArguments, Business.Model.ScInstallationArguments>();

            CreateMap<V2SecurityCenter.Installer.InstallationErrorCode, Common.InstallationErrorCode>();

            // Each business endpoint is reduced to its ConnectionString, so the API receives only
            // the connection strings, in the same order.
            CreateMap<Business.Model.MasterGusEndpoints, TelroTo.Web.Model.Api.V1.SecurityCenter.Client.MasterGusEndpoints>().ForMember(dest => dest.Endpoints, opt => opt.MapFrom(src => src.Endpoints.Select(x => x.ConnectionString)));

            CreateMap<Web.Model.Api.V1.SecurityCenterAddons.Installer.SoftwareInstallationArguments, Business.Model.SoftwareInstallationArguments>();

            CreateMap<Web.Model.Api.V1.SecurityCenterAddons.Installer.InstallationErrorCode, Common.InstallationErrorCode>();

            // Only ConfigToolPassword needs renaming into ConfigToolUserPassword; the username and
            // other members are matched by name.
            CreateMap<InitializePasswordRequest, InitializeMasterPasswordRequest>()
                .ForMember(x => x.ConfigToolUserPassword, opt => { opt.MapFrom((src, dest) => src.ConfigToolPassword); });


            CreateMap<Web.Model.Api.V1.Settings.Password.ChangePassword, TelroTo.Business.Model.ChangePassword>();

            CreateMap<Business.Model.SlaveEnrollmentState, Web.Model.Api.V1.Slaves.Enrollments.SlaveEnrollmentState>();

            CreateMap<Web.Model.Api.V1.Slaves.Enrollments.SlaveEnrollmentRequest, Business.Model.SlaveEnrollmentRequest>();

            CreateMap<Web.Model.Api.V1.Slaves.States.GusState, Business.Model.GusState>();
            CreateMap<Web.Model.Api.V1.Slaves.States.UpdateServiceState, Common.UpdateServiceState>(); // NOTE: this breaks the layer pattern...

            // Products of these types are dropped before conversion; the list is captured by the
            // lambda below and shared by every mapping run.
            var blackListedProductTypes = new List<Web.Model.Api.V1.Slaves.Products.ProductType>
            {
                Web.Model.Api.V1.Slaves.Products.ProductType.Unknown,
                Web.Model.Api.V1.Slaves.Products.ProductType.Backport,
                Web.Model.Api.V1.Slaves.Products.ProductType.Preview
            };

            // Filters out blacklisted types and then converts each remaining product. Select is
            // deferred, so the result is a lazy sequence: each enumeration maps the products
            // again, and a failing product map throws while the caller enumerates, not during this
            // Map call.
            CreateMap<IEnumerable<V1Products.Product>, IEnumerable<Business.Model.Products.Product>>()
                .ConvertUsing(src =>
                    src.Where(x => !blackListedProductTypes.Contains(x.Type)).Select(AutoMapper.Mapper.Map<V1Products.Product, Business.Model.Products.Product>));

            // Converts in two hops, V1 to V2 and then V2 to business, using the static mapper, so
            // the business conversion is defined only for V2.
            CreateMap<V1Products.Product, Business.Model.Products.Product>()
                .ConvertUsing(src => AutoMapper.Mapper.Map<V2Products.Product, Business.Model.Products.Product>(AutoMapper.Mapper.Map<V1Products.Product, V2Products.Product>(src)));

            // V2 Id is not copied but derived from the V1 Type through the ProductType-to-Guid
            // map, which uses ProductTypeToProductIdConverter; the other members are matched by
            // name.
            CreateMap<V1Products.Product, V2Products.Product>().ForMember(dst => dst.Id, opt =>
            {
                opt.MapFrom((src, dest) => AutoMapper.Mapper.Map<V1Products.ProductType, Guid>(src.Type));
            });

            // Each derived product map includes its base, so the Id derivation from Type also
            // applies to the LantedorProduct, SecurityCenter, MicrosoftProduct and Windows
            // subtypes.
            CreateMap<V1Products.LantedorProduct, V2Products.LantedorProduct>()
                .IncludeBase<V1Products.Product, V2Products.Product>();

            CreateMap<V1Products.SecurityCenter, V2Products.SecurityCenter>()
                .IncludeBase<V1Products.LantedorProduct, V2Products.LantedorProduct>();

            CreateMap<V1Products.MicrosoftProduct, V2Products.MicrosoftProduct>()
                .IncludeBase<V1Products.Product, V2Products.Product>();

            CreateMap<V1Products.Windows, V2Products.Windows>()
                .IncludeBase<V1Products.MicrosoftProduct, V2Products.MicrosoftProduct>();

            CreateMap<V1Products.SecurityCenterMode, V2Products.SecurityCenterMode>();

            // The Guid used as a V2 product Id is whatever ProductTypeToProductIdConverter returns
            // for the V1 type.
            CreateMap<V1Products.ProductType, Guid>()
                .ConvertUsing(new ProductTypeToProductIdConverter());

            
            // These update types are dropped before conversion, just as the product blacklist
            // drops the same three product types.
            var blackListedUpdateTypes = new List<UpdateType>
            {
                UpdateType.Unknown,
                UpdateType.Backport,
                UpdateType.Preview
            };

            // Same lazy pattern as the product list: blacklisted updates are removed, and each
            // remaining one is mapped again on every enumeration.
            CreateMap<IEnumerable<V1Updates.Update>, IEnumerable<Business.Model.Updates.Update>>()
                .ConvertUsing((src, dest) => src
                    .Where(x => !blackListedUpdateTypes.Contains(x.Type))
                    .Select(AutoMapper.Mapper.Map<V1Updates.Update, Business.Model.Updates.Update>));

            // Two hops again, V1 to V2 and then V2 to business, both through the static mapper.
            CreateMap<V1Updates.Update, Business.Model.Updates.Update>()
                .ConvertUsing(src => AutoMapper.Mapper.Map<V2Updates.Update, Business.Model.Updates.Update>(AutoMapper.Mapper.Map<V1Updates.Update, V2Updates.Update>(src)));

            // V2 ProductId is derived from the V1 update Type through
            // ProductIdFromUpdateTypeConverter, linking each update to a product Id.
            CreateMap<V1Updates.Update, V2Updates.Update>().ForMember(dst => dst.ProductId, opt =>
            {
                opt.MapFrom((src, dest) => AutoMapper.Mapper.Map<V1Updates.UpdateType, Guid>(src.Type));
            });

            // Subtype maps include the base, so ProductId derivation also covers Lantedor,
            // Microsoft and Windows updates.
            CreateMap<V1Updates.LantedorUpdate, V2Updates.LantedorUpdate>()
                .IncludeBase<V1Updates.Update, V2Updates.Update>();

            CreateMap<V1Updates.MicrosoftUpdate, V2Updates.MicrosoftUpdate>()
                .IncludeBase<V1Updates.Update, V2Updates.Update>();

            CreateMap<V1Updates.WindowsUpdate, V2Updates.WindowsUpdate>()
                .IncludeBase<V1Updates.MicrosoftUpdate, V2Updates.MicrosoftUpdate>();

            CreateMap<V1Updates.UpdateType, V2Updates.UpdateType>();

            CreateMap<V1Updates.UpdateSeverity, V2Updates.UpdateSeverity>();

            CreateMap<V1Updates.PrerequisiteUpdate, V2Updates.PrerequisiteUpdate>();

            CreateMap<V1Updates.UpdateOptionsInformation, V2Updates.UpdateOptionsInformation>();

            CreateMap<V1Updates.UpdateOptions, V2Updates.UpdateOptions>();
            CreateMap<V1Updates.UpdateState, V2Updates.UpdateState>();
            CreateMap<V1Updates.UpdateOperation, V2Updates.UpdateOperation>();
            CreateMap<V1Updates.UpdateStatus, V2Updates.UpdateStatus>();
            CreateMap<V1Updates.UpdateOperationResult, V2Updates.UpdateOperationResult>();

            // The same converter class serves two different UpdateType enums, so it must convert
            // both to Guid.
            CreateMap<V1Updates.UpdateType, Guid>()
                .ConvertUsing(new ProductIdFromUpdateTypeConverter());

            CreateMap<UpdateResults.UpdateType, Guid>()
                .ConvertUsing(new ProductIdFromUpdateTypeConverter());

            // V1 update results map to V2 by member name; their details go through the detail map
            // below.
            CreateMap<UpdateResults.UpdateResult, V2UpdateResults.UpdateResult>();

            // Detail ProductId comes from UpdateType through ProductIdFromUpdateTypeConverter,
            // consistent with how update ProductIds are derived.
            CreateMap<UpdateResults.UpdateResultDetail, V2UpdateResults.UpdateResultDetail>()
                .ForMember(dst => dst.ProductId, opt => opt.MapFrom((src, dest) => AutoMapper.Mapper.Map<UpdateResults.UpdateType, Guid>(src.UpdateType)));

            // Lazy projection: each enumeration maps the details again through the static mapper.
            CreateMap<IEnumerable<UpdateResults.UpdateResultDetail>, IEnumerable<V2UpdateResults.UpdateResultDetail>>()
                .ConvertUsing((src, dest) => src.Select(AutoMapper.Mapper.Map<UpdateResults.UpdateResultDetail, V2UpdateResults.UpdateResultDetail>));

            // Lazy projection of results, mapping each result again on every enumeration.
            CreateMap<IEnumerable<UpdateResults.UpdateResult>, IEnumerable<V2UpdateResults.UpdateResult>>()
                .ConvertUsing((src, dest) => src.Select(AutoMapper.Mapper.Map<UpdateResults.UpdateResult, V2UpdateResults.UpdateResult>));

            // V1 results are first turned into V2 results, one by one, and that sequence is handed
            // to the V2-to-callback map, so the callback is built only by
            // UpdateResultsV2Converter.
            CreateMap<IEnumerable<UpdateResults.UpdateResult>, AsyncCallback<InstallationRequests>>()
                .ConvertUsing((src, dest) =>  AutoMapper.Mapper.Map<IEnumerable<V2UpdateResults.UpdateResult>, AsyncCallback<InstallationRequests>>(src.Select(AutoMapper.Mapper.Map<UpdateResults.UpdateResult, V2UpdateResults.UpdateResult>)));

            CreateMap<IEnumerable<V2UpdateResults.UpdateResult>, AsyncCallback<InstallationRequests>>()
                .ConvertUsing(new UpdateResultsV2Converter());
            
            
            
            // A new AppDownloadRequest is built with Download.Id from GpackId and AppId copied;
            // other entry members are dropped.
            CreateMap<V1DownloadRequests.DownloadRequestEntry, AppDownloadRequest>()
                .ConvertUsing(src => new AppDownloadRequest
                {
                    Download = new TelroTo.Business.Model.DownloadRequests.Download { Id = src.GpackId },
                    AppId = src.AppId
                });

            // Id, Download and ErrorCodes are source members that configuration validation is told
            // not to require to be mapped; FilePath is ignored, so it keeps its default in the API
            // model.
            CreateMap<Business.Model.DownloadRequests.DownloadRequest, Web.Model.Api.V1.DownloadRequests.DownloadRequest>()
                .ForSourceMember(x => x.Id, opt => opt.DoNotValidate())
                .ForSourceMember(x => x.Download, opt => opt.DoNotValidate())
                .ForSourceMember(x => x.ErrorCodes, opt => opt.DoNotValidate())
                .ForMember(x => x.FilePath, opt => opt.Ignore());

            // Same status collapse as the proxy DownloadState map, but aimed at the V1
            // DownloadRequests types; a change to one rule set has to be made in both to keep the
            // two APIs consistent.
            CreateMap<DownloadState, TelroTo.Web.Model.Api.V1.DownloadRequests.DownloadState>()
                .ConvertUsing((src, dest) =>
                {
                    var downloadState = new TelroTo.Web.Model.Api.V1.DownloadRequests.DownloadState
                    {
                        Status = TelroTo.Web.Model.Api.V1.DownloadRequests.DownloadStatus.NotStarted,
                        ProgressPercentage = src.ProgressPercentage
                    };

                    // Running is passed through unchanged.
                    if (src.Status == DownloadStatus.Running)
                    {
                        downloadState.Status = TelroTo.Web.Model.Api.V1.DownloadRequests.DownloadStatus.Running;
                    }

                    // Canceling is again reported as Canceled.
                    if (src.Status == DownloadStatus.Canceling)
                    {
                        downloadState.Status = TelroTo.Web.Model.Api.V1.DownloadRequests.DownloadStatus.Canceled;
                    }

                    // Completed is split by result; any result other than Success or Failure
                    // leaves NotStarted.
                    if (src.Status == DownloadStatus.Completed)
                    {
                        if (src.Result == DownloadResult.Success)
                        {
                            downloadState.Status = TelroTo.Web.Model.Api.V1.DownloadRequests.DownloadStatus.Succeeded;
                        }
                        else if (src.Result == DownloadResult.Failure)
                        {
                            downloadState.Status = TelroTo.Web.Model.Api.V1.DownloadRequests.DownloadStatus.Failed;
                        }
                    }

                    return downloadState;
                });
            
            
            
            // Master recruitment requests map by member name.
            CreateMap<Web.Model.Api.V1.Slaves.Recruitments.MasterRecruitmentRequest, Business.Model.Recruitment.MasterRecruitmentRequest>();

            // MachineAddress is ignored and keeps the default of a new business
            // RecruitmentRequest; everything else is matched by name.
            CreateMap<Web.Model.Api.V1.Slaves.Recruitments.RecruitmentRequest, Business.Model.Recruitment.RecruitmentRequest>()
                .ForMember(x => x.MachineAddress, opt => { opt.Ignore(); });

            CreateMap<Web.Model.Api.V1.Slaves.Recruitments.DomainUserCredentials, TelroTo.Business.Model.DomainUserCredentials>();

            // Reverse of the slave-state map: business update service state goes out to the test
            // API.
            CreateMap<Common.UpdateServiceState, Web.Model.Api.V1.Test.UpdateServiceState>(); // NOTE: this breaks the layer pattern...
            CreateMap<Common.GpackItemType, Web.Model.Api.V1.Test.GpackItemType>();

            // Turns a sequence of business updates into test check-for-update product results; the
            // grouping and shape come from UpdatesToTestV1CheckForUpdateProductResultsConverter.
            CreateMap<IEnumerable<Business.Model.Updates.Update>, IEnumerable<CheckForUpdateProductResult>>()
                .ConvertUsing(new UpdatesToTestV1CheckForUpdateProductResultsConverter());
            
            // Severity and option types map by name into the test API; an enum value missing on
            // the test side makes the mapping fail at runtime.
            CreateMap<Business.Model.Updates.UpdateSeverity,  Web.Model.Api.V1.Test.UpdateSeverity>();
            CreateMap<Business.Model.Updates.UpdateOptionsInformation, Web.Model.Api.V1.Test.UpdateOptionsInformation>();
            CreateMap<Business.Model.Updates.UpdateOptions, Web.Model.Api.V1.Test.UpdateOptions>();
        }
    }
}

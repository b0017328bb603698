/*
 * Converts business update data into web and API models, and V2 slave results into business
 * installation requests, for the proxy's AutoMapper profile. The check-for-update converters
 * project each Update into a result. They resolve its prerequisite by hash within the same batch
 * and flatten its UpdateState into a progress string and a downloaded flag. The selection
 * converter groups updates by product, newest version first, and flags where a major.minor line
 * starts. The remaining methods map enums, product ids and request statuses. Several converters
 * call the static Mapper, so the maps they use must already be configured.
 */
namespace TelroTo.Web.Proxy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using Business.Model;
    using Business.Model.Updates;
    using Common;
    using Business.Model.Callbacks;
    using Business.Model.Gpacks;
    using Business.Model.Items;
    using Common.Constants;
    using Common.Helpers;
    using Model.Api;
    using Model.Api.V2.Slaves.UpdateResults;
    using Model.Web.Products;
    using Model.Web.Updates;
    using GpackItemType = Model.Web.Products.GpackItemType;
    using InstallationRequest = Business.Model.InstallationRequest;
    using Update = Business.Model.Updates.Update;
    using UpdateOperation = Business.Model.Updates.UpdateOperation;
    using UpdateOptions = Business.Model.Updates.UpdateOptions;
    using UpdateOptionsInformation = Business.Model.Updates.UpdateOptionsInformation;
    using UpdateResult = Business.Model.Updates.UpdateResult;
    using UpdateSeverity = Business.Model.Updates.UpdateSeverity;
    using UpdateType = Business.Model.Updates.UpdateType;

    /// <summary>
    /// The web proxy auto mapper profile.
    /// </summary>
    public partial class WebProxyAutoMapperProfile : Profile
    {
        #region Conversions

        /// <summary>
        /// The <see cref="UpdatesToCheckForUpdateProductResultsConverter"/>.
        /// </summary>
        private class UpdatesToCheckForUpdateProductResultsConverter : ITypeConverter<IEnumerable<Update>, IEnumerable<CheckForUpdateProductResult>>
        {
            /// <summary>
            /// Builds one result per update, keeping source order. The prerequisite of each update
            /// is searched for only within this same source sequence, so a prerequisite outside the
            /// batch gives a null PrerequisiteId. The sequence is enumerated once for the
            /// projection and again for each update that has a prerequisite.
            /// </summary>
            public IEnumerable<CheckForUpdateProductResult> Convert(IEnumerable<Update> source, IEnumerable<CheckForUpdateProductResult> destination, ResolutionContext context)
            {
                // A null input gives a null result. An empty input gives an empty list.
                if (source == null)
                {
                    return null;
                }

                var checkForUpdateProductResponse = new List<CheckForUpdateProductResult>();

                // FriendlyUpdateSize is produced when OptionsInfo is null or its flags contain
                // IsUpdateSizeAvailable. For example, OptionsInfo present without that flag gives
                // a null size. Severity and OptionsInfo are converted through the static Mapper,
                // so those two maps must exist.
                checkForUpdateProductResponse.AddRange(source.Select(update => new CheckForUpdateProductResult
                {
                    Name = update.Name,
                    ProductType = GetGpackItemType(update.Type, update.ProductId),
                    FriendlyUpdateSize = update.OptionsInfo == null || (update.OptionsInfo.Options & UpdateOptions.IsUpdateSizeAvailable) != 0 ? FriendlyUpdateSizeHelper.GetFriendlyUpdateSize(update.FileSize) : null,
                    NewVersion = update.Version,
                    ReleaseNotesUrl = update.ReleaseNotesUrl,
                    FriendlyVersionName = VersionHelper.GetProductReleaseFriendlyName(update.DisplayName),
                    UpdateSeverity = Mapper.Map<UpdateSeverity, Model.Web.Updates.UpdateSeverity>(update.Severity),
                    OptionsInfo = Mapper.Map<UpdateOptionsInformation, Model.Web.Updates.UpdateOptionsInformation>(update.OptionsInfo),
                    Id = update.Id,
                    PrerequisiteId = GetPrerequisiteId(source, update.Prerequisite),
                    IsUpdateRequired = update.IsUpdateRequired,
                    IsProductDownloaded = GetIsProductDownloaded(update.State),
                    State = GetUpdateState(update.State),
                    ProductId = update.ProductId,
                }));

                // AddRange runs the projection at once, so callers get a materialised list and do
                // not re-run the prerequisite searches on each enumeration.
                return checkForUpdateProductResponse;
            }

            /// <summary>
            /// Lantedor maps to Other, while any type without a case maps to Unknown; these are two
            /// different web values.
            /// </summary>
            private static GpackItemType GetGpackItemType(UpdateType updateType, Guid productId)
            {
                // Some names differ across the mapping: Agent gives UpdateService, Informer gives
                // LantedorSelfUpdater, Otrc gives SystemAvailabilityMonitor and Patch gives
                // Mandatory. A new UpdateType added without a case here reaches the web as
                // Unknown.
                switch (updateType)
                {
                    case UpdateType.Agent:
                        return GpackItemType.UpdateService;
                    case UpdateType.Informer:
                        return GpackItemType.LantedorSelfUpdater;
                    case UpdateType.Otrc:
                        return GpackItemType.SystemAvailabilityMonitor;
                    case UpdateType.NonMandatory:
                        return GpackItemType.NonMandatory;
                    case UpdateType.Patch:
                        return GpackItemType.Mandatory;
                    case UpdateType.Sdk:
                        return GpackItemType.SecurityCenterSdk;
                    case UpdateType.Mobile:
                        return GpackItemType.SecurityCenterMobile;
                    case UpdateType.Patroller:
                        return GpackItemType.Patroller;
                    case UpdateType.Talrorix:
                        return GpackItemType.Talrorix;
                    case UpdateType.Lantedor:
                        return GpackItemType.Other;
                    case UpdateType.Windows:
                        return GpackItemType.Windows;
                    case UpdateType.Stigma:
                        return GpackItemType.Stigma;
                    case UpdateType.StreamvaultControlPanel:
                        return GpackItemType.StreamvaultControlPanel;
                    default:
                        return GpackItemType.Unknown;
                }
            }

            /// <summary>
            /// Returns the Id of the first update in the batch whose Hash equals the prerequisite's
            /// Hash. For example, a prerequisite whose hash matches update 7 gives 7. If several
            /// updates share that hash, the first in enumeration order wins. No prerequisite or no
            /// match gives null.
            /// </summary>
            private static int? GetPrerequisiteId(IEnumerable<Update> updates, PrerequisiteUpdate prerequisite)
            {
                if (prerequisite == null)
                {
                    return null;
                }

                // The body returns on its first pass, so this loop takes only the first match.
                foreach (Update product in updates.Where(product => product.Hash == prerequisite.Hash))
                {
                    return product.Id;
                }

                return null;
            }

            /// <summary>
            /// Only install operations produce text. A download or other operation, or an install
            /// status without a case, gives an empty string rather than null, so callers see ""
            /// when there is no install progress to show.
            /// </summary>
            private static string GetUpdateState(UpdateState updateState)
            {
                if (updateState == null)
                {
                    return string.Empty;
                }

                if (updateState.Operation == UpdateOperation.Install)
                {
                    switch (updateState.Status)
                    {
                        case UpdateStatus.Waiting:
                            return InstallationProgress.Waiting.ToString();
                        case UpdateStatus.Started:
                            return InstallationProgress.InProgress.ToString();
                        case UpdateStatus.Ended:
                            // An ended install gives Success or Failed when the result says so.
                            // Any other result is reported as Canceled.
                            if (updateState.Result == UpdateResult.Succeeded)
                            {
                                return InstallationProgress.Success.ToString();
                            }

                            if (updateState.Result == UpdateResult.Failed)
                            {
                                return InstallationProgress.Failed.ToString();
                            }

                            return InstallationProgress.Canceled.ToString();
                    }
                }
                return string.Empty;
            }

            /// <summary>
            /// A download counts only once it has ended with Succeeded. An Offline or Install
            /// operation returns true whatever its status or result. A null state or any other
            /// operation gives false.
            /// </summary>
            private static bool GetIsProductDownloaded(UpdateState updateState)
            {
                if (updateState == null)
                {
                    return false;
                }

                switch (updateState.Operation)
                {
                    case UpdateOperation.Download:
                        return updateState.Status == UpdateStatus.Ended && updateState.Result == UpdateResult.Succeeded;
                    case UpdateOperation.Offline:
                        return true;
                    case UpdateOperation.Install:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The <see cref="UpdatesToTestV1CheckForUpdateProductResultsConverter"/>.
        /// </summary>
        private partial class UpdatesToTestV1CheckForUpdateProductResultsConverter : ITypeConverter<IEnumerable<Update>, IEnumerable<Model.Api.V1.Test.CheckForUpdateProductResult>>
        {
            /// <summary>
            /// Mirrors the converter above for the V1 test model, but sets neither
            /// FriendlyUpdateSize nor ProductId. ProductType is resolved from the update type
            /// alone. A null source again gives null.
            /// </summary>
            public IEnumerable<Model.Api.V1.Test.CheckForUpdateProductResult> Convert(IEnumerable<Update> source, IEnumerable<Model.Api.V1.Test.CheckForUpdateProductResult> destination, ResolutionContext context)
            {
                if (source == null)
                {
                    return null;
                }

                var checkForUpdateProductResponse = new List<Model.Api.V1.Test.CheckForUpdateProductResult>();

                // Severity and OptionsInfo are mapped to the V1 test types, so those static Mapper
                // maps must be configured.
                checkForUpdateProductResponse.AddRange(source.Select(update => new Model.Api.V1.Test.CheckForUpdateProductResult
                {
                    Name = update.Name,
                    ProductType = GetGpackItemType(update.Type),
                    NewVersion = update.Version,
                    ReleaseNotesUrl = update.ReleaseNotesUrl,
                    FriendlyVersionName = VersionHelper.GetProductReleaseFriendlyName(update.DisplayName),
                    UpdateSeverity = Mapper.Map<UpdateSeverity, Model.Api.V1.Test.UpdateSeverity>(update.Severity),
                    OptionsInfo = Mapper.Map<UpdateOptionsInformation, Model.Api.V1.Test.UpdateOptionsInformation>(update.OptionsInfo),
                    Id = update.Id,
                    PrerequisiteId = GetPrerequisiteId(source, update.Prerequisite),
                    IsUpdateRequired = update.IsUpdateRequired,
                    IsProductDownloaded = GetIsProductDownloaded(update.State),
                    State = GetUpdateState(update.State),
                }));

                return checkForUpdateProductResponse;
            }
        }

        /// <summary>
        /// The list of business updates to list of update selections updates converter.
        /// </summary>
        /// <param name="sourceUpdates">
        /// The source updates.
        /// </param>
        /// <param name="destinationUpdates">
        /// The destination updates.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <returns>
        /// The <see cref="IReadOnlyCollection{T}"/>.
        /// </returns>
        private IReadOnlyCollection<Model.Web.Updates.UpdateSelection.Update> BusinessUpdatesToUpdateSelectionUpdatesConverter(IReadOnlyCollection<Business.Model.Updates.Update> sourceUpdates, IReadOnlyCollection<Model.Web.Updates.UpdateSelection.Update> destinationUpdates, ResolutionContext context)
        {
            // Null in gives null out. An empty collection gives an empty list.
            if (sourceUpdates == null)
            {
                return null;
            }

            var updateSelectionUpdates = new List<Model.Web.Updates.UpdateSelection.Update>();

            // Products come out in the order of their first appearance. Within each product,
            // versions are listed newest first.
            foreach (var productId in sourceUpdates.Select(x => x.ProductId).Distinct())
            {
                // Version comparison is numeric per component, so 5.10 sorts above 5.9.
                var updates = sourceUpdates.Where(x => x.ProductId == productId).OrderByDescending(x => x.Version).ToList();

                for (var i = 0; i < updates.Count; i++)
                {
                    var currentUpdate = updates[i];

                    // Every field comes from the static Mapper. The loop only ever sets
                    // IsInitialMajor to true. Otherwise the flag keeps whatever the map produced.
                    var update = Mapper.Map<Business.Model.Updates.Update, Model.Web.Updates.UpdateSelection.Update>(updates[i]);
                    // The flag marks the oldest release of each major.minor line, because the list
                    // runs newest to oldest. For example, with 5.2.3, 5.2.1 and 5.1.0: 5.2.3 is
                    // followed by 5.2.1 with the same 5.2, so it is not flagged. 5.2.1 is followed
                    // by 5.1.0, which differs, so it is flagged. 5.1.0 is last, so it is flagged
                    // too.
                    if (i == updates.Count - 1)
                    {
                        update.IsInitialMajor = true;
                    }
                    else
                    {
                        var next = updates[i + 1];
                        // Build and revision are dropped so that only major.minor is compared.
                        // Version's != compares by value, not by reference.
                        Version current = new Version(currentUpdate.Version.Major, currentUpdate.Version.Minor);
                        Version nextVersion = new Version(next.Version.Major, next.Version.Minor);
                        if (current != nextVersion)
                        {
                            update.IsInitialMajor = true;
                        }
                    }

                    updateSelectionUpdates.Add(update);
                }
            }

            return updateSelectionUpdates;
        }

        /// <summary>
        /// The converter.
        /// </summary>
        private class UpdateResultsV2Converter : ITypeConverter<IEnumerable<Model.Api.V2.Slaves.UpdateResults.UpdateResult>, AsyncCallback<InstallationRequests>>
        {
            /// <summary>
            /// A null or empty source returns a callback without a Payload. Otherwise it builds one
            /// InstallationRequest per V2 result, in order, each holding one GpackItem per result
            /// detail.
            /// </summary>
            public AsyncCallback<InstallationRequests> Convert(IEnumerable<Model.Api.V2.Slaves.UpdateResults.UpdateResult> source, AsyncCallback<InstallationRequests> destination, ResolutionContext context)
            {
                var apiCallback = new AsyncCallback<InstallationRequests>();

                if (source == null || !source.Any())
                {
                    return apiCallback;
                }

                var installationRequests = new InstallationRequests();
                var installationRecords = new List<InstallationRequest>();

                foreach (var v2UpdateResult in source)
                {
                    // Every operation other than Install is treated as download-only.
                    var installationRequest = new InstallationRequest
                    {
                        IsDownloadOnly = v2UpdateResult.Operation != Model.Api.V2.Slaves.UpdateResults.UpdateOperation.Install,
                        Timestamp = v2UpdateResult.Timestamp,
                        Items = new GpackItems()
                    };

                    var gpackItems = new List<GpackItem>();
                    // UpdateResultDetails is enumerated directly, so each V2 result needs a
                    // non-null details collection.
                    foreach (var updateResultDetail in v2UpdateResult.UpdateResultDetails)
                    {
                        var gpackItem = new GpackItem
                        {
                            Name = updateResultDetail.Name,
                            ProductId = updateResultDetail.ProductId,
                            InstallationState = GetInstallationState(updateResultDetail.UpdateResult)
                        };

                        // Version.TryParse sets the out value to null when the string is null or
                        // does not parse, so such an item gets a null Version instead of an
                        // exception.
                        Version detailedVersion;
                        Version.TryParse(updateResultDetail.Version, out detailedVersion);
                        gpackItem.Version = detailedVersion;

                        gpackItem.AddInstallationResultDetail(updateResultDetail.Details);

                        gpackItems.Add(gpackItem);
                    }

                    // Items is created with the request and filled only after every detail has
                    // been converted.
                    installationRequest.Items.Items = gpackItems;

                    installationRecords.Add(installationRequest);
                }

                // The payload is attached last, so a non-empty source always yields a callback
                // with Payload set.
                installationRequests.InstallationRequestsList = installationRecords;
                apiCallback.Payload = installationRequests;

                return apiCallback;
            }

            /// <summary>
            /// Only Succeeded and Failed keep their own meaning. None, Aborted and any value
            /// without a case are all reported as Canceled.
            /// </summary>
            private static InstallationProgress GetInstallationState(UpdateOperationResult updateResult)
            {
                switch (updateResult)
                {
                    case UpdateOperationResult.None:
                        return InstallationProgress.Canceled;
                    case UpdateOperationResult.Succeeded:
                        return InstallationProgress.Success;
                    case UpdateOperationResult.Failed:
                        return InstallationProgress.Failed;
                    case UpdateOperationResult.Aborted:
                        return InstallationProgress.Canceled;
                    default:
                        return InstallationProgress.Canceled;
                }
            }
        }

        /// <summary>
        /// The <see cref="GpackItemTypeConverter"/>.
        /// </summary>
        private class GpackItemTypeConverter : ITypeConverter<GpackItemType, Common.GpackItemType>
        {
            /// <summary>
            /// Each case maps a web value to the common value of the same name. A web value with no
            /// case throws, and that includes Unknown. Unknown is what ProductIdToGpackItemType
            /// returns for an empty id and what the update-type mapping returns for a type it does
            /// not match, so such values cannot pass through this converter.
            /// </summary>
            public Common.GpackItemType Convert(GpackItemType source, Common.GpackItemType destination, ResolutionContext context)
            {
                switch (source)
                {
                    case GpackItemType.UpdateService:
                        return Common.GpackItemType.UpdateService;
                    case GpackItemType.Mandatory:
                        return Common.GpackItemType.Mandatory;
                    case GpackItemType.NonMandatory:
                        return Common.GpackItemType.NonMandatory;
                    case GpackItemType.Patroller:
                        return Common.GpackItemType.Patroller;
                    case GpackItemType.Talrorix:
                        return Common.GpackItemType.Talrorix;
                    case GpackItemType.SystemAvailabilityMonitor:
                        return Common.GpackItemType.SystemAvailabilityMonitor;
                    case GpackItemType.SecurityCenterSdk:
                        return Common.GpackItemType.SecurityCenterSdk;
                    case GpackItemType.SecurityCenterMobile:
                        return Common.GpackItemType.SecurityCenterMobile;
                    case GpackItemType.Other:
                        return Common.GpackItemType.Other;
                    case GpackItemType.LantedorSelfUpdater:
                        return Common.GpackItemType.LantedorSelfUpdater;
                    case GpackItemType.Windows:
                        return Common.GpackItemType.Windows;
                    case GpackItemType.Stigma:
                        return Common.GpackItemType.Stigma;
                    case GpackItemType.StreamvaultControlPanel:
                        return Common.GpackItemType.StreamvaultControlPanel;
                    case GpackItemType.SecurityCenter:
                        return Common.GpackItemType.SecurityCenter;
                    default:
                        throw new ArgumentOutOfRangeException("source", source, null);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether a given update is a patch (hotfix).
        /// </summary>
        /// <param name="update">The update.</param>
        /// <returns>
        /// <c>true</c> if the specified update is a patch; otherwise, <c>false</c>.
        /// </returns>
        private bool IsAPatch(Update update)
        {
            // Patch is the update type that the check-for-update mapping reports as Mandatory.
            return update.Type == UpdateType.Patch;
        }

        /// <summary>
        /// Determines whether a specified gpack is a patch (hotfix).
        /// </summary>
        /// <param name="gpack">The gpack.</param>
        /// <returns>
        /// <c>true</c> if the specified gpack is patch; otherwise, <c>false</c>.
        /// </returns>
        private bool IsAPatch(Gpack gpack)
        {
            // Tests the gpack's own GpackType, separately from the update-type check above.
            return gpack.GpackType == GpackType.Patch;
        }

        /// <summary>
        /// Maps the state of the download request.
        /// </summary>
        /// <param name="updateRequest">The update request.</param>
        /// <returns>The status of the download request for use in the Web API.</returns>
        /// <exception cref="System.ArgumentNullException">updateRequest;updateRequest cannot be null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">A mapping does not exist for the specified value.</exception>
        public static DownloadRequestState MapDownloadRequestState(UpdateRequest updateRequest)
        {
            // A null request throws ArgumentNullException. A request whose State is null throws
            // ArgumentException naming the same parameter.
            if (updateRequest == null)
            {
                throw new ArgumentNullException("updateRequest");
            }

            if (updateRequest.State == null)
            {
                throw new ArgumentException("Invalid state.", "updateRequest");
            }

            // Waiting, Started and Downloaded keep their own states. OutOfDate and Succeeded both
            // report Success.
            switch (updateRequest.State.Status)
            {
                case UpdateRequestStatus.Waiting:
                    return DownloadRequestState.Waiting;
                case UpdateRequestStatus.Started:
                    return DownloadRequestState.InProgress;
                case UpdateRequestStatus.Downloaded:
                    return DownloadRequestState.Downloaded;
                case UpdateRequestStatus.OutOfDate:
                case UpdateRequestStatus.Succeeded:
                    return DownloadRequestState.Success;
                case UpdateRequestStatus.Failed:
                    return DownloadRequestState.Failed;
                default:
                    // Any status not listed throws ArgumentOutOfRangeException without a parameter
                    // name.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Maps the state of the installation request.
        /// </summary>
        /// <param name="updateRequest">The update request.</param>
        /// <returns>The status of the installation request for use in the Web API.</returns>
        /// <exception cref="System.ArgumentNullException">updateRequest;updateRequest cannot be null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">A mapping does not exist for the specified value.</exception>
        public static InstallationRequestState MapInstallationRequestState(UpdateRequest updateRequest)
        {
            // The same null checks and exceptions as the download mapping apply here.
            if (updateRequest == null)
            {
                throw new ArgumentNullException("updateRequest");
            }

            if (updateRequest.State == null)
            {
                throw new ArgumentException("Invalid state.", "updateRequest");
            }

            // The install mapping differs from the download mapping only for Downloaded, which
            // becomes Ended here. From the installation's side, the download phase is over.
            switch (updateRequest.State.Status)
            {
                case UpdateRequestStatus.Waiting:
                    return InstallationRequestState.Waiting;
                case UpdateRequestStatus.Started:
                    return InstallationRequestState.InProgress;
                case UpdateRequestStatus.Downloaded:
                    return InstallationRequestState.Ended;
                case UpdateRequestStatus.OutOfDate:
                case UpdateRequestStatus.Succeeded:
                    return InstallationRequestState.Success;
                case UpdateRequestStatus.Failed:
                    return InstallationRequestState.Failed;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Maps the either the system ID or the device Type to a known product.
        /// </summary>
        private SupportedProductType ProductIdToSupportedProductType(Guid productId, SupportedProductType supportedProductType, ResolutionContext context)
        {
            // The id is compared against each ProductIds constant in turn, and the first equal one
            // decides the result. An empty id matches none of these checks and gives Other.
            if (productId == ProductIds.LantedorUpdateService)
            {
                return SupportedProductType.UpdateService;
            }
            
            if (productId == ProductIds.LantedorSelfUpdater)
            {
                return SupportedProductType.LantedorSelfUpdater;
            }
            
            if (productId == ProductIds.SystemAvailabilityMonitor)
            {
                return SupportedProductType.SystemAvailabilityMonitor;
            }
            
            if (productId == ProductIds.SecurityCenter)
            {
                return SupportedProductType.SecurityCenter;
            }
            
            if (productId == ProductIds.SecurityCenterSdk)
            {
                return SupportedProductType.SecurityCenterSdk;
            }
            
            if (productId == ProductIds.SecurityCenterMobile)
            {
                return SupportedProductType.SecurityCenterMobile;
            }
            
            if (productId == ProductIds.Windows)
            {
                return SupportedProductType.Windows;
            }
            
            if (productId == ProductIds.StreamvaultControlPanel)
            {
                return SupportedProductType.StreamvaultControlPanel;
            }

            // Patroller and Talrorix ids have no supported product type and fall through to Other.
            return SupportedProductType.Other;
        }

        /// <summary>
        /// Maps the either the system ID or the device Type to a known product.
        /// </summary>
        private GpackItemType ProductIdToGpackItemType(Guid productId, GpackItemType gpackItemType, ResolutionContext context)
        {
            // An empty id gives Unknown, while a non-empty id that matches nothing gives Other.
            // Callers can therefore tell a missing id apart from an unrecognised one.
            if (productId == Guid.Empty)
            {
                return GpackItemType.Unknown;
            }

            // Unlike the supported-product mapping, this one also recognises Patroller and
            // Talrorix. Any other non-empty id gives Other.
            if (productId == ProductIds.LantedorUpdateService)
            {
                return GpackItemType.UpdateService;
            }

            if (productId == ProductIds.LantedorSelfUpdater)
            {
                return GpackItemType.LantedorSelfUpdater;
            }

            if (productId == ProductIds.SystemAvailabilityMonitor)
            {
                return GpackItemType.SystemAvailabilityMonitor;
            }

            if (productId == ProductIds.SecurityCenter)
            {
                return GpackItemType.SecurityCenter;
            }

            if (productId == ProductIds.SecurityCenterSdk)
            {
                return GpackItemType.SecurityCenterSdk;
            }

            if (productId == ProductIds.SecurityCenterMobile)
            {
                return GpackItemType.SecurityCenterMobile;
            }

            if (productId == ProductIds.Patroller)
            {
                return GpackItemType.Patroller;
            }

            if (productId == ProductIds.Talrorix)
            {
                return GpackItemType.Talrorix;
            }

            if (productId == ProductIds.Windows)
            {
                return GpackItemType.Windows;
            }
            
            if (productId == ProductIds.StreamvaultControlPanel)
            {
                return GpackItemType.StreamvaultControlPanel;
            }

            // Covers every non-empty id not listed above.
            return GpackItemType.Other;
        }

        #endregion
    }
}

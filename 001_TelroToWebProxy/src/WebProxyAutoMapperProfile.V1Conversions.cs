/*
 * Translates version-1 web API enum values into the product Guid constants held in ProductIds, and
 * supplies helpers that turn business-layer Update records into check-for-update results for the
 * version-1 test model. Two AutoMapper type converters map update-type and product-type enums to
 * product IDs. Any value without a matching case becomes Guid.Empty, not an exception. The nested
 * partial converter's static helpers each read one aspect of an update: its package item kind,
 * whether it is downloaded, its prerequisite's ID and its installation progress. Each helper
 * returns a neutral value (Unknown, false, null or an empty string) when its input is null or not
 * recognised.
 */
namespace TelroTo.Web.Proxy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using AutoMapper;

    using TelroTo.Business.Model.Updates;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Web.Model.Api.V1.Test;

    using BusinessUpdateType = TelroTo.Business.Model.Updates.UpdateType;
    using GpackItemType = TelroTo.Web.Model.Api.V1.Test.GpackItemType;
    using ProductType = TelroTo.Web.Model.Api.V1.Slaves.Products.ProductType;
    using UpdateType = TelroTo.Web.Model.Api.V1.Slaves.Updates.UpdateType;
    using UpdateTypeV1 = TelroTo.Web.Model.Api.V1.Slaves.UpdateResults.UpdateType;

    public partial class WebProxyAutoMapperProfile : Profile
    {
        /// <summary>
        /// Implements ITypeConverter for two separate UpdateType enums (the Updates and
        /// UpdateResults namespaces), so one class can be registered for both mappings; each
        /// Convert overload ignores its destination and context arguments.
        /// </summary>
        private class ProductIdFromUpdateTypeConverter : ITypeConverter<UpdateType, Guid>, ITypeConverter<UpdateTypeV1, Guid>
        {
            /// <summary>
            /// Maps each known update type to its product ID with a plain switch, so adding an enum
            /// member needs a new case here or it silently yields Guid.Empty.
            /// </summary>
            public Guid Convert(UpdateType source, Guid destination, ResolutionContext context)
            {
                switch (source)
                {
                    case UpdateType.LantedorUpdateService:
                        return ProductIds.LantedorUpdateService;
                    case UpdateType.LantedorSelfUpdater:
                        return ProductIds.LantedorSelfUpdater;
                    case UpdateType.SystemAvailabilityMonitor:
                        return ProductIds.SystemAvailabilityMonitor;
                    case UpdateType.SecurityCenter:
                        return ProductIds.SecurityCenter;

                    // CompactPatroller has no product ID of its own here and is reported under the
                    // SecurityCenter ID, so both update types resolve to the same product.
                    case UpdateType.CompactPatroller:
                        return ProductIds.SecurityCenter;

                    case UpdateType.SecurityCenterSDK:
                        return ProductIds.SecurityCenterSdk;
                    case UpdateType.SecurityCenterMobile:
                        return ProductIds.SecurityCenterMobile;
                    case UpdateType.Patroller:
                        return ProductIds.Patroller;
                    case UpdateType.Talrorix:
                        return ProductIds.Talrorix;
                    case UpdateType.Windows:
                        return ProductIds.Windows;
                    case UpdateType.StreamvaultControlPanel:
                        return ProductIds.StreamvaultControlPanel;
                    // Unmatched values, including any enum member added later, produce Guid.Empty
                    // rather than throwing.
                    default:
                        return Guid.Empty;
                }
            }

            /// <summary>
            /// Same table as the overload above, case for case, applied to the UpdateResults enum;
            /// a change to one overload should be copied to the other to keep both mappings in
            /// step.
            /// </summary>
            public Guid Convert(UpdateTypeV1 source, Guid destination, ResolutionContext context)
            {
                switch (source)
                {
                    case UpdateTypeV1.LantedorUpdateService:
                        return ProductIds.LantedorUpdateService;
                    case UpdateTypeV1.LantedorSelfUpdater:
                        return ProductIds.LantedorSelfUpdater;
                    case UpdateTypeV1.SystemAvailabilityMonitor:
                        return ProductIds.SystemAvailabilityMonitor;
                    case UpdateTypeV1.SecurityCenter:
                        return ProductIds.SecurityCenter;

                    // As in the first overload, CompactPatroller resolves to the SecurityCenter
                    // product ID.
                    case UpdateTypeV1.CompactPatroller:
                        return ProductIds.SecurityCenter;

                    case UpdateTypeV1.SecurityCenterSDK:
                        return ProductIds.SecurityCenterSdk;
                    case UpdateTypeV1.SecurityCenterMobile:
                        return ProductIds.SecurityCenterMobile;
                    case UpdateTypeV1.Patroller:
                        return ProductIds.Patroller;
                    case UpdateTypeV1.Talrorix:
                        return ProductIds.Talrorix;
                    case UpdateTypeV1.Windows:
                        return ProductIds.Windows;
                    case UpdateTypeV1.StreamvaultControlPanel:
                        return ProductIds.StreamvaultControlPanel;
                    default:
                        return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Maps the Products enum to the same ProductIds constants; unlike the update-type
        /// converter, it has no CompactPatroller case.
        /// </summary>
        private class ProductTypeToProductIdConverter : ITypeConverter<ProductType, Guid>
        {
            public Guid Convert(ProductType source, Guid destination, ResolutionContext context)
            {
                switch (source)
                {
                    case ProductType.LantedorUpdateService:
                        return ProductIds.LantedorUpdateService;
                    case ProductType.LantedorSelfUpdater:
                        return ProductIds.LantedorSelfUpdater;
                    case ProductType.SystemAvailabilityMonitor:
                        return ProductIds.SystemAvailabilityMonitor;
                    case ProductType.SecurityCenter:
                        return ProductIds.SecurityCenter;
                    case ProductType.SecurityCenterSDK:
                        return ProductIds.SecurityCenterSdk;
                    // The enum member is spelled SecutiryCenterMobile, and it resolves to the
                    // SecurityCenterMobile product ID.
                    case ProductType.SecutiryCenterMobile:
                        return ProductIds.SecurityCenterMobile;
                    case ProductType.Patroller:
                        return ProductIds.Patroller;
                    case ProductType.Talrorix:
                        return ProductIds.Talrorix;
                    case ProductType.Windows:
                        return ProductIds.Windows;
                    case ProductType.StreamvaultControlPanel:
                        return ProductIds.StreamvaultControlPanel;
                    // Any ProductType without a case here, such as a newly added member, maps to
                    // Guid.Empty.
                    default:
                        return Guid.Empty;
                }
            }
        }

        private partial class UpdatesToTestV1CheckForUpdateProductResultsConverter 
            : ITypeConverter<IEnumerable<Update>, IEnumerable<CheckForUpdateProductResult>>
        {
            /// <summary>
            /// Unlike the converters above, this covers AutomaticLicensePlateRecognition,
            /// Lantedor360Camera and CompactPatroller as distinct kinds; unmapped kinds become
            /// Unknown.
            /// </summary>
            private static GpackItemType GetGpackItemType(BusinessUpdateType updateType)
            {
                switch (updateType)
                {
                    case BusinessUpdateType.LantedorUpdateService: return GpackItemType.LantedorUpdateService;
                    case BusinessUpdateType.LantedorSelfUpdater: return GpackItemType.LantedorSelfUpdater;
                    case BusinessUpdateType.SystemAvailabilityMonitor: return GpackItemType.SystemAvailabilityMonitor;
                    case BusinessUpdateType.SecurityCenter: return GpackItemType.SecurityCenter;
                    case BusinessUpdateType.SecurityCenterSDK: return GpackItemType.SecurityCenterSDK;
                    case BusinessUpdateType.SecurityCenterMobile: return GpackItemType.SecurityCenterMobile;
                    case BusinessUpdateType.Patroller: return GpackItemType.Patroller;
                    case BusinessUpdateType.Talrorix: return GpackItemType.Talrorix;
                    case BusinessUpdateType.Windows: return GpackItemType.Windows;
                    case BusinessUpdateType.StreamvaultControlPanel: return GpackItemType.StreamvaultControlPanel;
                    case BusinessUpdateType.AutomaticLicensePlateRecognition: return GpackItemType.AutomaticLicensePlateRecognition;
                    case BusinessUpdateType.Lantedor360Camera: return GpackItemType.Lantedor360Camera;
                    case BusinessUpdateType.CompactPatroller: return GpackItemType.CompactPatroller;

                    default: return GpackItemType.Unknown;
                }
            }

            /// <summary>
            /// Reports whether the update's package is on disk, judging from the most recent
            /// operation recorded in its state.
            /// </summary>
            private static bool GetIsProductDownloaded(UpdateState updateState)
            {
                if (updateState == null)
                {
                    return false;
                }

                switch (updateState.Operation)
                {
                    // A download counts only once it has both finished and succeeded; a requested,
                    // failed or cancelled download returns false.
                    case UpdateOperation.Download:
                        return updateState.Status == UpdateStatus.Completed && updateState.Result == UpdateResult.Succeeded;
                    // Extraction and installation come after the download, so reaching either
                    // stage counts as downloaded whatever its own status or result.
                    case UpdateOperation.Extraction:
                    case UpdateOperation.Installation:
                        return true;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Resolves a prerequisite to the Id of an update in the same batch with an equal Hash,
            /// or null when there is no prerequisite or no match.
            /// </summary>
            private static int? GetPrerequisiteId(IEnumerable<Update> updates, PrerequisiteUpdate prerequisite)
            {
                if (prerequisite == null)
                {
                    return null;
                }

                // Filters lazily; the foreach below stops at the first match, so the rest of the
                // sequence is not enumerated.
                var updateWithHash = updates.Where(product => product.Hash == prerequisite.Hash);

                // Returns the first matching Id in enumeration order, so with duplicate hashes the
                // earliest update wins. Returning from the loop, instead of calling FirstOrDefault
                // on Ids, keeps the no-match result as null rather than 0.
                foreach (var update in updateWithHash)
                {
                    return update.Id;
                }

                return null;
            }

            /// <summary>
            /// Produces an InstallationProgress name such as "Succeeded" only for updates whose
            /// current operation is installation; every other case gives an empty string.
            /// </summary>
            private static string GetUpdateState(UpdateState updateState)
            {
                // A null state, or a state still at download or extraction, skips the switch and
                // falls through to the empty-string return.
                if (updateState != null && updateState.Operation == UpdateOperation.Installation)
                {
                    switch (updateState.Status)
                    {
                        case UpdateStatus.New:
                            return InstallationProgress.None.ToString();
                        case UpdateStatus.Requested:
                            return InstallationProgress.Requested.ToString();
                        // A completed installation is split by result: Succeeded and Cancelled
                        // keep their own names, and any other result, for example a failure, is
                        // reported as "Failed".
                        case UpdateStatus.Completed:
                            if (updateState.Result == UpdateResult.Succeeded)
                            {
                                return InstallationProgress.Succeeded.ToString();
                            }

                            if (updateState.Result == UpdateResult.Cancelled)
                            {
                                return InstallationProgress.Cancelled.ToString();
                            }

                            return InstallationProgress.Failed.ToString();
                    }
                }

                // Also reached for installation statuses that have no case above, so callers
                // cannot tell them apart from non-installation states.
                return string.Empty;
            }
        }
    }
}

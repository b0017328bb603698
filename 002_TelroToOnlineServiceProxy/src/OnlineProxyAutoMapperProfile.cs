/*
 * Registers AutoMapper maps between the business model and the online service proxy's transport
 * models. Most maps go one way, and a few pairs are registered in both directions. Update objects
 * get hand-written converters: the base converter dispatches on the runtime subtype, and the
 * Lantedor and Windows converters copy fields and translate the service's UpdateType into a legacy
 * GpackItemSubtype and ProductType pair. Installation run data is flattened into result models,
 * and each item's installation progress is turned into a result state. Configure ends by asserting
 * the whole configuration is valid, so a destination member left without a mapping throws while
 * Configure runs rather than on a later Map call.
 */
using AutoMapper;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Updates;
using TelroTo.OnlineServiceProxy.Models.Products;
using System;
using Exception = System.Exception;


namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    ///     Automapper Profile: Contain the mapping classes between Business and TransportAgents Overview of AutoMapper
    /// </summary>
    public class OnlineProxyAutoMapperProfile : Profile
    {
        /// <summary>
        /// Converter registered for the base Update type. It hands each source to the map of its
        /// concrete subtype, so each kind of update is built by its own converter.
        /// </summary>
        private class UpdateConverter : TypeConverter<Update, Business.Model.Update>
        {
            protected override Business.Model.Update ConvertCore(Update source)
            {
                // A null source gives a null business update.
                if (source == null)
                    return null;

                // This is an exact runtime type comparison, not an "is" test. An instance of a
                // class derived from one of these three types matches none of them and ends at the
                // null below. Each branch re-enters AutoMapper with the concrete type, which runs
                // the converter registered for that subtype in Configure.
                if (source.GetType() == typeof(LantedorUpdate))
                    return Mapper.Map<LantedorUpdate, Business.Model.Update>(source as LantedorUpdate);
                else if (source.GetType() == typeof(MicrosoftUpdate))
                    return Mapper.Map<MicrosoftUpdate, Business.Model.Update>(source as MicrosoftUpdate);
                else if (source.GetType() == typeof(WindowsUpdate))
                    return Mapper.Map<WindowsUpdate, Business.Model.Update>(source as WindowsUpdate);

                // An unrecognised subtype yields null instead of an exception, so a non-null input
                // can still map to null.
                return null;
            }
        }

        /// <summary>
        /// Builds a business Update from a Lantedor update by hand. Subtype and Type are derived
        /// from the update's UpdateType instead of being copied from the source.
        /// </summary>
        private class LantedorUpdateConverter : TypeConverter<LantedorUpdate, Business.Model.Update>
        {
            protected override Business.Model.Update ConvertCore(LantedorUpdate source)
            {
                if (source == null)
                    return null;

                // For example, UpdateType.SecurityCenterCu gives the pair
                // (SecurityCenterCuInstaller, SecurityCenterClient).
                var legacyType = GetLegacyLantedorUpdateType(source.Type);
                // Types missing from the Lantedor table produce no business update. A
                // LantedorUpdate carrying UpdateType.Windows reaches the default case and maps to
                // null.
                if (legacyType == null)
                    return null;

                // Severity and Prerequisite go through the maps registered in Configure. The
                // remaining members are copied field by field.
                return new Business.Model.Update
                {
                    DownloadUrl = source.DownloadUrl,
                    Id = source.Id,
                    IsUpdateRequired = source.IsUpdateRequired,
                    Hash = source.Hash,
                    Name = source.Name,
                    DisplayName = source.DisplayName,
                    Severity = Mapper.Map<UpdateSeverity, Business.Model.Updates.UpdateSeverity>(source.Severity),
                    Prerequisite = Mapper.Map<PrerequisiteUpdate, Business.Model.PrerequisiteUpdate>(source.Prerequisite),
                    ReleaseNotesUrl = source.ReleaseNotesUrl,
                    Version = source.Version,
                    Subtype = legacyType.GpackItemSubtype,
                    Type = legacyType.ProductType
                };
            }
        }

        private class MicrosoftUpdateConverter : TypeConverter<MicrosoftUpdate, Business.Model.Update>
        {
            protected override Business.Model.Update ConvertCore(MicrosoftUpdate source)
            {
                return null;
            }
        }

        /// <summary>
        /// Same shape as the Lantedor converter, but the only type it accepts is
        /// UpdateType.Windows.
        /// </summary>
        private class WindowsUpdateConverter : TypeConverter<WindowsUpdate, Business.Model.Update>
        {
            protected override Business.Model.Update ConvertCore(WindowsUpdate source)
            {
                if (source == null)
                    return null;

                // Any UpdateType other than Windows returns null here, so the whole conversion
                // returns null.
                var legacyType = GetLegacyWindowsUpdateType(source.Type);
                if (legacyType == null)
                    return null;

                return new Business.Model.Update
                {
                    DownloadUrl = source.DownloadUrl,
                    IsUpdateRequired = source.IsUpdateRequired,
                    Id = source.Id,
                    Hash = source.Hash,
                    Name = source.Name,
                    DisplayName = source.DisplayName,
                    Severity = Mapper.Map<UpdateSeverity, Business.Model.Updates.UpdateSeverity>(source.Severity),
                    Prerequisite = Mapper.Map<PrerequisiteUpdate, Business.Model.PrerequisiteUpdate>(source.Prerequisite),
                    ReleaseNotesUrl = source.ReleaseNotesUrl,
                    Version = source.Version,
                    Subtype = legacyType.GpackItemSubtype,
                    Type = legacyType.ProductType
                };
            }
        }

        /// <summary>
        /// Immutable pair holding the installer subtype and product type that the converters write
        /// into a business Update.
        /// </summary>
        private class GpackType
        {
            public GpackType(GpackItemSubtype gpackItemSubtype, ProductType productType)
            {
                GpackItemSubtype = gpackItemSubtype;
                ProductType = productType;
            }

            public GpackItemSubtype GpackItemSubtype { get; private set; }
            public ProductType ProductType { get; private set; }
        }

        /// <summary>
        /// Lookup table from the service's update type to the legacy pair. Several update types can
        /// share one product: SecurityCenterSr and SecurityCenterCu both map to
        /// SecurityCenterClient and differ only in the installer subtype. A new UpdateType value
        /// needs a case here, or its updates convert to null.
        /// </summary>
        static GpackType GetLegacyLantedorUpdateType(UpdateType updateType)
        {
            switch(updateType)
            {
                case UpdateType.SystemAvailabilityMonitor:
                    return new GpackType(GpackItemSubtype.SystemAvailabilityMonitorInstaller, ProductType.Sam);
                case UpdateType.SecurityCenterSr:
                    return new GpackType(GpackItemSubtype.SecurityCenterSrInstaller, ProductType.SecurityCenterClient);
                case UpdateType.SecurityCenterCu:
                    return new GpackType(GpackItemSubtype.SecurityCenterCuInstaller, ProductType.SecurityCenterClient);
                case UpdateType.SecurityCenterSdk:
                    return new GpackType(GpackItemSubtype.SdkInstaller, ProductType.Sdk);
                case UpdateType.SecurityCenterMobile:
                    return new GpackType(GpackItemSubtype.MobileInstaller, ProductType.Mobile);
                case UpdateType.Patroller:
                    return new GpackType(GpackItemSubtype.PatrollerInstaller, ProductType.Patroller);
                case UpdateType.Talrorix:
                    return new GpackType(GpackItemSubtype.TalrorixInstaller, ProductType.TalroRix);
                case UpdateType.DecisionSupportSystem:
                    return new GpackType(GpackItemSubtype.DssInstaller, ProductType.DecisionSupportSystem);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Windows counterpart of the table above, with a single accepted value.
        /// </summary>
        static GpackType GetLegacyWindowsUpdateType(UpdateType updateType)
        {
            if (updateType == UpdateType.Windows)
            {
                return new GpackType(GpackItemSubtype.WindowsInstaller, ProductType.Windows);
            }

            return null;
        }

        /// <summary>
        /// Runs once when the profile is loaded and registers every map this profile provides.
        /// </summary>
        protected override void Configure()
        {
            #region Configuration Classes

            // Business-to-transport direction. It covers data sent to the online service.
            Mapper.CreateMap<Business.Model.AuthInformation, AuthInformation>();
            Mapper.CreateMap<Business.Model.Updates.MachineInformation, 
                TelroTo.OnlineServiceProxy.Models.Updates.MachineInformation>();

            Mapper.CreateMap<Business.Model.ProductModels.InstalledProduct, InstalledProduct>();
            Mapper.CreateMap<Business.Model.ServerAdmin, ServerAdmin>();
            Mapper.CreateMap<Business.Model.LicenseDetails, LicenseDetails>();
            Mapper.CreateMap<Business.Model.SystemUpgradeParameters, SystemUpgradeParameters>();

            Mapper.CreateMap<ApplicationContent, Business.Model.ApplicationContent>();
            Mapper.CreateMap<ApplicationProduct, Business.Model.ApplicationProduct>();
            Mapper.CreateMap<UpdateSeverity, Business.Model.Updates.UpdateSeverity>();
            // ConvertUsing replaces member-by-member mapping with the converters above. A call
            // typed as the base Update still reaches the subtype converters through
            // UpdateConverter.
            Mapper.CreateMap<Update, Business.Model.Update>().ConvertUsing(new UpdateConverter());
            Mapper.CreateMap<LantedorUpdate, Business.Model.Update>().ConvertUsing(new LantedorUpdateConverter());
            Mapper.CreateMap<MicrosoftUpdate, Business.Model.Update>().ConvertUsing(new MicrosoftUpdateConverter());
            Mapper.CreateMap<WindowsUpdate, Business.Model.Update>().ConvertUsing(new WindowsUpdateConverter());
            Mapper.CreateMap<PrerequisiteUpdate, Business.Model.PrerequisiteUpdate>();

            // GpackLocation and Validation have no source member on the transport type. They are
            // ignored so the validity assertion at the end of Configure does not throw. Both keep
            // their default values after mapping.
            Mapper.CreateMap<GpackConfiguration, Business.Model.GpackConfiguration>()
                .ForMember(x => x.GpackLocation, opt => opt.Ignore())
                .ForMember(x => x.Validation, opt => opt.Ignore());
            Mapper.CreateMap<Business.Model.Items.GpackItem, GpackItem>();
            Mapper.CreateMap<Business.Model.GpackItemAndRegexWrapper, GpackItemAndRegexWrapper>();
            // SlaveSetup is mapped in both directions, and so are the system information and
            // configuration result types below.
            Mapper.CreateMap<SlaveSetup, Business.Model.SlaveSetup>();
            Mapper.CreateMap<Business.Model.SlaveSetup, SlaveSetup>();
            Mapper.CreateMap<SecurityCenterSystemInformation, Business.Model.SecurityCenterSystemInformation>();
            Mapper.CreateMap<Business.Model.SecurityCenterSystemInformation, SecurityCenterSystemInformation>();
            Mapper.CreateMap<CurrentDownloadInfo, Business.Model.CurrentDownloadInfo>();

            Mapper.CreateMap<Business.Model.SetConfigurationResult, SetConfigurationResult>();
            Mapper.CreateMap<SetConfigurationResult, Business.Model.SetConfigurationResult>();
            Mapper.CreateMap<Business.Model.ProductModels.ProductUpdateInformations, ProductUpdateInformations>();
            Mapper.CreateMap<Business.Model.ProductModels.ProductUpdateInformation, ProductUpdateInformation>();

            Mapper.CreateMap<Business.Model.MasterGus, MasterGus>();
            Mapper.CreateMap<ProductInstallationResults, Business.Model.ProductModels.ProductInstallationResults>();
            Mapper.CreateMap<ProductInstallationResult, Business.Model.ProductModels.ProductInstallationResult>();
            Mapper.CreateMap<ProductInstallationState, Business.Model.ProductModels.ProductInstallationState>();

            Mapper.CreateMap<Business.Model.DownloadSettings, DownloadSettings>();
            Mapper.CreateMap<Business.Model.LogSettings, LogSettings>();
            Mapper.CreateMap<Business.Model.PeerConfiguration, PeerConfiguration>();
            Mapper.CreateMap<Business.Model.ProductModels.ProductConfiguration, ProductConfiguration>();
            Mapper.CreateMap<Business.Model.SlaveConfiguration, SlaveConfiguration>();
            Mapper.CreateMap<Business.Model.SecurityCenterCredentials, SecurityCenterCredentials>();
            Mapper.CreateMap<Business.Model.PasswordChange, PasswordChange>();
            Mapper.CreateMap<Business.Model.WeeklySchedule, WeeklySchedule>();
            Mapper.CreateMap<Business.Model.GusConfiguration, GusConfiguration>();
            Mapper.CreateMap<Business.Model.GusSlaveConfiguration, GusSlaveConfiguration>();
            #endregion

            #region Run Classes

            // Flattens a business GpackItem into one installation result entry. The Hash becomes
            // the Key, the installed version becomes InitialVersion, and the target version
            // becomes UpdateVersion.
            Mapper.CreateMap<Business.Model.Items.GpackItem, ItemInstallationResult>()
                .ForMember(dest => dest.Key, opt => opt.MapFrom(src => src.Hash))
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.Type))
                .ForMember(dest => dest.InitialVersion, opt => opt.MapFrom(src => src.InstalledVersionString))
                .ForMember(dest => dest.UpdateVersion, opt => opt.MapFrom(src => src.VersionString))
                .ForMember(dest => dest.State, opt => opt.ResolveUsing(src =>
                    {
                        // Any progress value other than Success, Failure or RequireReboot,
                        // including any state still in progress, is reported as Failure.
                        switch (src.InstallationState)
                        {
                            case InstallationProgress.Success: return InstallationState.Success;
                            case InstallationProgress.Failure: return InstallationState.Failure;
                            case InstallationProgress.RequireReboot: return InstallationState.RequireReboot;
                            default: return InstallationState.Failure;
                        }
                    }))
                .ForMember(dest => dest.Details, opt => opt.MapFrom(src => src.InstallationSteps));

            // Each element of Items.Items goes through the GpackItem map above, which gives one
            // ItemInstallationResult per item.
            Mapper.CreateMap<Business.Model.InstallationRequest, InstallationResult>()
                .ForMember(dest => dest.Timestamp, opt => opt.MapFrom(src => src.Timestamp))
                .ForMember(dest => dest.ItemInstallationResults, opt => opt.MapFrom(src => src.Items.Items));

            // Log entries become GusLog records, mapped member by member with matching names.
            Mapper.CreateMap<OnlineLogEntry, GusLog>();

            Mapper.CreateMap<CheckForUpdateProductResult, Business.Model.ProductModels.CheckForUpdateProductResult>();

            Mapper.CreateMap<Business.Model.Updates.MachineInformation, Models.Updates.MachineInformation>();
            Mapper.CreateMap<Business.Model.Products.Product, Models.Products.Product>();

            // IncludeBase lets the derived maps reuse the base Product member mappings. The base
            // map must be registered first, and a SecurityCenter goes through the LantedorProduct
            // and Product maps in turn.
            Mapper.CreateMap<Business.Model.Products.LantedorProduct, LantedorProduct>().IncludeBase<Business.Model.Products.Product, Models.Products.Product>();
            Mapper.CreateMap<Business.Model.Products.SecurityCenter, SecurityCenter>().IncludeBase<Business.Model.Products.LantedorProduct, LantedorProduct>();

            Mapper.CreateMap<Business.Model.Products.MicrosoftProduct, MicrosoftProduct>().IncludeBase<Business.Model.Products.Product, Models.Products.Product>();
            // A Windows product goes through the MicrosoftProduct map and then the Product map,
            // the same way the SecurityCenter chain does.
            Mapper.CreateMap<Business.Model.Products.Windows, Windows>().IncludeBase<Business.Model.Products.MicrosoftProduct, MicrosoftProduct>();

            // Products of unrecognised kind still receive the base Product member mappings.
            Mapper.CreateMap<Business.Model.Products.UnknownProduct, UnknownProduct>().IncludeBase<Business.Model.Products.Product, Models.Products.Product>();

            Mapper.CreateMap<Business.Model.Updates.UpdateRequest, Models.Updates.UpdateRequest>();

            #endregion
            // Throws if any registered map leaves a destination member unmapped and not ignored,
            // so a member added to a transport model must be mapped or ignored here.
            Mapper.AssertConfigurationIsValid();
        }
    }
}

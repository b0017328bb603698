/*
 * Registers the AutoMapper maps from the V2 API slave models to the business models, grouped as
 * products, updates and alerts. Product and update subclasses use IncludeBase, so each derived map
 * also reuses the member rules of its base map. The maps exist only once ConfigureV2ApiModels runs
 * as part of this profile's setup.
 */
using AutoMapper;

//V2 Api models
using ModelV2 = TelroTo.Web.Model.Api.V2;
using SlavesV2 = TelroTo.Web.Model.Api.V2.Slaves;
using TelroTo.Web.Model.Api;

//Business models
using Business = TelroTo.Business;
using Model = TelroTo.Business.Model;
using ModelProducts = TelroTo.Business.Model.Products;
using ModelUpdates = TelroTo.Business.Model.Updates;
using ModelAlerts = TelroTo.Business.Model.Alerts;

using TelroTo.Common;

namespace TelroTo.Web.Proxy
{
    public partial class WebProxyAutoMapperProfile : Profile
    {
        private void ConfigureV2ApiModels()
        {
            #region Products
            // The root product map has no member overrides, so members are matched by name; every
            // derived product map below includes it.
            this.CreateMap<SlavesV2.Products.Product, ModelProducts.Product>();

            // Ignoring InstallLocation leaves that destination member unset by the mapper, and
            // configuration validation does not report it as unmapped.
            this.CreateMap<SlavesV2.Products.LantedorProduct, ModelProducts.LantedorProduct>()
                    .IncludeBase<SlavesV2.Products.Product, ModelProducts.Product>()
                    .ForMember(product => product.InstallLocation, opt => opt.Ignore());
            // The chain SecurityCenter to LantedorProduct to Product means the InstallLocation
            // ignore applies here as well.
            this.CreateMap<SlavesV2.Products.SecurityCenter, ModelProducts.SecurityCenter>()
                    .IncludeBase<SlavesV2.Products.LantedorProduct, ModelProducts.LantedorProduct>();

            // The Microsoft chain adds no member rules, so Windows inherits only what the
            // MicrosoftProduct and Product maps define.
            this.CreateMap<SlavesV2.Products.MicrosoftProduct, ModelProducts.MicrosoftProduct>()
                    .IncludeBase<SlavesV2.Products.Product, ModelProducts.Product>();
            this.CreateMap<SlavesV2.Products.Windows, ModelProducts.Windows>()
                    .IncludeBase<SlavesV2.Products.MicrosoftProduct, ModelProducts.MicrosoftProduct>();

            // The ignore is repeated because GenericProduct includes only the Product base, not
            // the Lantedor map that holds the first ignore.
            this.CreateMap<SlavesV2.Products.GenericProduct, ModelProducts.GenericProduct>()
                    .IncludeBase<SlavesV2.Products.Product, ModelProducts.Product>()
                    .ForMember(product => product.InstallLocation, opt => opt.Ignore());

            // The source type comes from the V2 slave namespace and the target from the common
            // namespace.
            this.CreateMap<SlavesV2.Products.SecurityCenterMode, TelroTo.Common.SecurityCenterMode>();

            #endregion Products

            #region Updates
            // The update hierarchy follows the product pattern, with no member overrides at any
            // level.
            this.CreateMap<SlavesV2.Updates.Update, ModelUpdates.Update>();

            this.CreateMap<SlavesV2.Updates.LantedorUpdate, ModelUpdates.LantedorUpdate>()
                    .IncludeBase<SlavesV2.Updates.Update, ModelUpdates.Update>();

            this.CreateMap<SlavesV2.Updates.MicrosoftUpdate, ModelUpdates.MicrosoftUpdate>()
                    .IncludeBase<SlavesV2.Updates.Update, ModelUpdates.Update>();
            this.CreateMap<SlavesV2.Updates.WindowsUpdate, ModelUpdates.WindowsUpdate>()
                    .IncludeBase<SlavesV2.Updates.MicrosoftUpdate, ModelUpdates.MicrosoftUpdate>();

            this.CreateMap<SlavesV2.Updates.GenericUpdate, ModelUpdates.GenericUpdate>()
                    .IncludeBase<SlavesV2.Updates.Update, ModelUpdates.Update>();

            // A nested member whose source and destination types differ needs its own map. These
            // maps let such members of update objects be converted rather than failing at map
            // time.
            this.CreateMap<SlavesV2.Updates.InstallationInstructions, ModelUpdates.InstallationInstructions>();
            this.CreateMap<SlavesV2.Updates.UpdateType, ModelUpdates.UpdateType>();
            this.CreateMap<SlavesV2.Updates.UpdateSeverity, ModelUpdates.UpdateSeverity>();

            this.CreateMap<SlavesV2.Updates.PrerequisiteUpdate, ModelUpdates.PrerequisiteUpdate>();

            this.CreateMap<SlavesV2.Updates.UpdateOptionsInformation, ModelUpdates.UpdateOptionsInformation>();
            this.CreateMap<SlavesV2.Updates.UpdateOptions, ModelUpdates.UpdateOptions>();

            this.CreateMap<SlavesV2.Updates.UpdateState, ModelUpdates.UpdateState>();
            this.CreateMap<SlavesV2.Updates.UpdateOperation, ModelUpdates.UpdateOperation>();
            this.CreateMap<SlavesV2.Updates.UpdateStatus, ModelUpdates.UpdateStatus>();

            // The source and destination type names differ, but their members are still matched by
            // name.
            this.CreateMap<SlavesV2.Updates.UpdateOperationResult, ModelUpdates.UpdateResult>();
            #endregion Updates

            #region Alerts
            this.CreateMap<SlavesV2.Alerts.AlertLevel, ModelAlerts.AlertLevel>();
            // Alert uses name matching with no overrides, like AlertLevel above it.
            this.CreateMap<SlavesV2.Alerts.Alert, ModelAlerts.Alert>();
            #endregion
        }
    }
}

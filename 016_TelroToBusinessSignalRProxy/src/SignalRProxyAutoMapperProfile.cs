/*
 * Registers the AutoMapper maps that turn the wire models into their domain counterparts, which
 * MasterSignalRProxy.Execute relies on. Two converters handle Version in both directions, then
 * ConfigureMasterModels declares one map per type pair. Derived maps use IncludeBase, so shared
 * members such as Id and RequestId, or ClassName and Id, are configured once. A value typed as the
 * base is mapped to the destination that matches its runtime type.
 */
using System;
using AutoMapper;
using AM = TelroTo.Business.Model.MasterMessages;
using SR = TelroTo.Business.SignalRProxy.Models;

namespace TelroTo.Business.SignalRProxy
{
    public class SignalRProxyAutoMapperProfile : Profile
    {
        public SignalRProxyAutoMapperProfile()
        {
            CreateMap<Version, string>()
                .ConvertUsing((version, destination) =>
                {
                    // A null Version maps to null instead of throwing.
                    if (version == null)
                        return null;

                    return version.ToString();
                });

            CreateMap<string, Version>()
                .ConvertUsing((s, destination) =>
                               {
                                   Version version;
                                   // Text that cannot be parsed maps to null: 1.2.3 becomes
                                   // Version 1.2.3, while abc gives null.
                                   if (!Version.TryParse(s, out version))
                                       return null;

                                   return version;
                               });

            ConfigureMasterModels();
        }

        private void ConfigureMasterModels()
        {
            // messaging
            CreateMap<SR.Message, AM.Message>();

            // configuration messages
            CreateMap<SR.SetConfigurationMessage, AM.SetConfigurationMessage>()
                .IncludeBase<SR.Message, AM.Message>();

            // Nested members of SetConfigurationMessage and EnrollmentStateMessage each get a map
            // of their own.
            CreateMap<SR.MasterConfiguration, AM.MasterConfiguration>();
            CreateMap<SR.CollectionPolicy, Common.CollectionPolicy>();
            CreateMap<SR.DownloadConfiguration, AM.DownloadConfiguration>();
            CreateMap<SR.LogConfiguration, AM.LogConfiguration>();
            CreateMap<SR.Proxy, AM.Proxy>();
            CreateMap<SR.SlaveEnrollmentState, Model.SlaveEnrollmentState>();

            // results
            CreateMap<SR.GetUpdateResultsMessage, AM.GetUpdateResultsMessage>()
                .IncludeBase<SR.Message, AM.Message>();

            // GetUpdates
            CreateMap<SR.GetUpdatesMessage, AM.GetUpdatesMessage>()
                .IncludeBase<SR.Message, AM.Message>();

            // enrollment state message
            CreateMap<SR.EnrollmentStateMessage, AM.EnrollmentStateMessage>()
               .IncludeBase<SR.Message, AM.Message>();

            // product update messages
            CreateMap<SR.ProductUpdate, AM.ProductUpdate>();
            CreateMap<SR.ProductUpdateMessage, AM.ProductUpdateMessage>()
                .IncludeBase<SR.Message, AM.Message>();
            // The download and install product update messages inherit the ProductUpdateMessage
            // map, which in turn includes the Message map.
            CreateMap<SR.DownloadProductUpdateMessage, AM.DownloadProductUpdateMessage>()
                .IncludeBase<SR.ProductUpdateMessage, AM.ProductUpdateMessage>();
            CreateMap<SR.InstallProductUpdateMessage, AM.InstallProductUpdateMessage>()
                .IncludeBase<SR.ProductUpdateMessage, AM.ProductUpdateMessage>();

            // update messages
            CreateMap<SR.UpdateMessage, AM.UpdateMessage>()
                .IncludeBase<SR.Message, AM.Message>();

            // updates
            CreateMap<SR.Update, AM.Update>();
            // Each Update subtype maps to its domain twin, so UpdateMessage.Updates keeps its
            // concrete types after mapping.
            CreateMap<SR.DownloadUpdate, AM.DownloadUpdate>()
                .IncludeBase<SR.Update, AM.Update>();
            CreateMap<SR.InstallUpdate, AM.InstallUpdate>()
                .IncludeBase<SR.Update, AM.Update>();
            CreateMap<SR.MandatoryUpdate, AM.MandatoryUpdate>()
                .IncludeBase<SR.Update, AM.Update>();

            // installation
            CreateMap<SR.ServiceUser, AM.ServiceUser>();

            // update specific installation
            CreateMap<SR.InstallSecurityCenterUpdate, AM.InstallSecurityCenterUpdate>()
                .IncludeBase<SR.InstallUpdate, AM.InstallUpdate>();
        }
    }
}

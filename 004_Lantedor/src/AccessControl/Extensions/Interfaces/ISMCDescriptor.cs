/*
 * Declares descriptor contracts for a unit and its devices. The unit descriptor carries a
 * certificate ID, a request base and SynergisIX credentials, and the device descriptor builds on
 * IDevice. Output, input and reader descriptors are separate. Those three repeat the same block of
 * settable properties (serial, Href, manufacturer, description, license flag, interface module ID,
 * Guid and name, interface type and type ID, specific XML info) rather than sharing a base
 * interface, so a property added to one must be added to each where it applies.
 */
using System;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.Interfaces
{
    public interface IDescriptorWithCertificate
    {
        string CertificateID { get; }
    }

    public interface ISMCDescriptor : IDescriptorWithCertificate, IHasTalrorixVersion
    {
        /// <summary>
        /// RequestBase is the only settable member of ISMCDescriptor; the credentials and
        /// certificate ID are read-only.
        /// </summary>
        String RequestBase { get; set; }

        String SynergisIXUsername { get; }
        String SynergisIXPassword { get; }
    }

    public interface ISMCDeviceDescriptor : IDevice
    {
        string FriendlyName { get; }
        string Description { get; set; }
        string Manufacturer { get; set; }
    }

    public interface ISMCOutputDescriptor
    {
        string DeviceSerial { get; set; }
        string Href { get; set; }
        string Manufacturer { get; set; }
        string Description { get; set; }
        bool IsLicensed { get; set; }
        string InterfaceModuleUniqueId { get; set; }
        /// <summary>
        /// Nullable, so code reading a descriptor must handle one with no interface module Guid.
        /// </summary>
        Guid? InterfaceModuleGuid { get; set; }
        AccessControlInterfaceType InterfaceType { get; set; }
        string FriendlyName { get; set; }
        string InterfaceTypeId { get; set; }
        string SpecificXmlInfo { get; set; }
        string InterfaceModuleName { get; set; }
        OutputState StateOnStartup { get; set; }
    }

    public interface ISMCInputDescriptor
    {
        ESupervisedInput SupervisedCapability { get; set; }

        bool CanChangeNONC { get; set; }

        string XmlData { get; set; }
        string SpecificXmlInfo { get; set; }
        string DeviceSerial { get; set; }
        string Manufacturer { get; set; }
        string Description { get; set; }
        bool IsLicensed { get; set; }
        string InterfaceModuleUniqueId { get; set; }
        Guid? InterfaceModuleGuid { get; set; }
        string Href { get; set; }
        AccessControlInterfaceType InterfaceType { get; set; }
        String FriendlyName { get; set; }
        string InterfaceTypeId { get; set; }
        string InterfaceModuleName { get; set; }
        bool NormallyOpen { get; set; }
        ESupervisedInput Supervised { get; set; }

        /// <summary>
        /// The only method among the device descriptors; it maps an interface type to a Type, while
        /// XmlData holds the input's XML string.
        /// </summary>
        Type GetXmlType(AccessControlInterfaceType interfaceType);
    }

    public interface ISMCReaderDescriptor
    {
        string DeviceSerial { get; set; }
        string Href { get; set; }
        string Manufacturer { get; set; }
        string Description { get; set; }
        bool IsLicensed { get; set; }
        string InterfaceModuleUniqueId { get; set; }
        Guid? InterfaceModuleGuid { get; set; }
        AccessControlInterfaceType InterfaceType { get; set; }
        String FriendlyName { get; set; }
        string InterfaceTypeId { get; set; }
        string InterfaceModuleName { get; set; }
        string SpecificXmlInfo { get; set; }
    }
}

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Values are explicit from zero, so stored or transmitted numbers stay tied to each name if
    /// members are reordered.
    /// </summary>
    public enum AutoUnlockEventType
    {
        ScheduledLocked = 0x0,
        ScheduledUnlocked = 0x1,
        ScheduledUnlockIgnored = 0x2
    }
}

/*
 * Defines the contract a unit driver implements. IDeviceExtension combines descriptor access,
 * offline logs, special inputs, offline synchronization, per-device extension lookup, event
 * production and disposal. It adds connection, settings, firmware, descriptor update and batch
 * acknowledgement calls. StartProcessingEvents sets up the queues, and EventTarget is the
 * IOutPortOfExtensionEvents that takes each ExtensionEvent by Enqueue or EnqueueAsync.
 * ConnectAsync reports progress through ICreationProgressReport. Per-device calls go through
 * IExposeDeviceExtensions, whose input, output and reader extensions each expose a typed
 * descriptor via IRealDeviceExtension<T>.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Lantedor.AccessControl.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IProduceEvents
    {
        IOutPortOfExtensionEvents EventTarget
        {
            get;
        }

        /// <summary>
        /// Create the Queues (if necessary) based on the driver's configuration.
        /// Creates the <see cref="IOutPortOfExtensionEvents"/> that will be interrogated by the <see cref="IDeviceExtension"/>
        /// Every consumer of events will create their own queue for the events to be processed.
        /// </summary>
        void StartProcessingEvents();
    }

    public interface IOutPortOfExtensionEvents
    {
        void Enqueue(ExtensionEvent m);

        Task EnqueueAsync(ExtensionEvent m);
    }

    public interface ICreationProgressReport
    {
        /// <summary>
        /// Carries an enrollment state with an error code, a percentage, a resource ID and format
        /// parameters, so the text can come from a resource; RaiseCreationUpdate sends ready-made
        /// text instead.
        /// </summary>
        void RaiseCreationProgress(ManualUnitEnrollmentState p, int error, int percent, int resourceId, string[] parameters);

        void RaiseCreationUpdate(ManualUnitEnrollmentState p, string text);
    }

    public interface IDescriptorProvider
    {
        IDeviceExtensionDescriptor DeviceExtensionDescriptor
        {
            get;
        }
    }

    /// <summary>
    /// The constraint ties each extension to an IDevice descriptor type; IInputExtension,
    /// IOutputExtension and IReaderExtension close it with IInput, IOutput and IReader.
    /// </summary>
    public interface IRealDeviceExtension<T> where T : IDevice
    {
        T Descriptor
        {
            get;
        }
    }

    public interface IExposeDeviceExtensions
    {
        IInputExtension GetInputExtension(IInput oInputDesc);
        IOutputExtension GetOutputExtension(IOutput oOutputDesc);
        IReaderExtension GetReaderExtension(IReader oReaderDesc);
    }

    public interface IOfflineLogsSource
    {
        void OnHint(DateTime timestampUtc, OfflineLogsHint hint);

        Task ClearOfflineLogsAsync(CancellationToken cancellation);

        Task<OfflineLogsDownloadResult> DownloadOfflineLogsAsync(CancellationToken cancellation, OfflineLogsHint offlineLogsHint);
    }

    public interface IQueryDevicesState
    {
        Task<DevicesState> GetDevicesState(IEnumerable<string> inputUniqueIds, IEnumerable<string> outputUniqueIds, CancellationToken token);
    }

    /// <summary>
    /// This interface has to be implemented at a minimum by all access control unit extensions.
    /// </summary>
    public interface IDeviceExtension : IDescriptorProvider, IOfflineLogsSource, ISupportSpecialInputs, ISupportOfflineSynchronization, IExposeDeviceExtensions, IProduceEvents, IDisposable
    {
        IUnitConnectionInfo ConnectionInfo
        {
            get;
        }

        /// <summary>
        /// Gets and sets the remote unit time zone.
        /// </summary>
        TimeZoneInfo UnitTimeZone { get; set; }

        /// <summary>
        /// Exposed as a SemaphoreSlim so callers can bound concurrent offline synchronizations
        /// against this unit.
        /// </summary>
        SemaphoreSlim ConcurrentOfflineSync { get; }

        Task<ExtensionHardwareInventory> GetHardwareInventoryAsync(CancellationToken token);

        Task<bool> ApplySettingsAsync(IUnitConnectionInfo connectionInfo, String strXmlData);

        Task<bool> SetDiscoveryPortAsync(int nNewDiscoveryPort);

        /// <summary>
        /// Takes the role, a local bind address, a progress sink and a cancellation token, plus
        /// flags for a user-started or auto-discovery-started connection and whether takeover is
        /// allowed.
        /// </summary>
        Task<ExtensionConnectionResult> ConnectAsync(Guid roleAccessManager, IPAddress oLocalBindAddress, ICreationProgressReport progressReport,
            CancellationToken cancellationToken, ExtensionConnectionParameters connectionInfo, bool userInitiated, bool autoDiscoveryInitiated, bool allowTakeover);

        Task<bool> Rename(String strNewName);
        void ResetUnit();

        Task<FirmwareUpgradeResult> UpgradeFirmwareAsync(Stream package, string originalFileName, bool upgradeDownstreamDevices);
        Task<FirmwareUpgradeResult> UpgradeInterfaceFirmwareAsync(Stream package, List<string> interfaceUniqueIds);
        Task<FirmwareUpgradeResult> TestValidFirmwareUpgrade(string originalFileName);

        void UpdateInputDescriptor(String szUniqueID, String szXml);
        void UpdateOutputDescriptor(String szUniqueID, String szXml);

        Task DoAction(String strXmlAction);

        void SaveDeviceState(DateTime timestamp, Sentinel.Common.Interfaces.Credentials.ICredential credential);

        /// <summary>
        /// Acknowledges a message batch by its Guid; FailMessageBatch is the failing counterpart
        /// with a reason.
        /// </summary>
        void AcknowledgeMessageBatch(Guid idBatch);

        void FailMessageBatch(Guid idBatch, String reason);

        SpecializedOfflineSynchronizationInfo SpecializeOfflineSynchronizationInfo(IEnumerable<Synergis.Routables.Actions.TriggerOfflineSynchronizationAction> actions);

        /// <summary>
        /// Enables engineering logs for the given number of days and returns an int;
        /// DisableEngineeringLogsAsync turns them off.
        /// </summary>
        Task<int> EnableEngineeringLogsAsync(int durationInDays);

        Task DisableEngineeringLogsAsync();
    }
}

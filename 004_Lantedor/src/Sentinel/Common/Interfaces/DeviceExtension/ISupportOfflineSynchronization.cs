/*
 * Declares offline synchronization contracts: a standard path keyed by an Id, and a fast path that
 * takes the access control data model and has its own semaphore. Both take a TimeSpan keepAlive
 * callback and a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportOfflineSynchronization
    {
        DateTime OfflineSyncExpiration { get; }

        Task<SuccessfulOfflineSynchronizationResult> OfflineSynchronizationAsync(Guid Id, IDatastoreProxy proxy, IOfflineSynchronizationInfo oInfo,
            Action<TimeSpan> keepAlive, CancellationToken cancellationToken);
    }

    public interface ISupportFastOfflineSynchronization
    {
        SemaphoreSlim ConcurrentFastOfflineSync { get; }

        Task<SuccessfulOfflineSynchronizationResult> OfflineFastSynchronizationAsync(IAccessControlDataModel accessControlDataModel, IDatastoreProxy proxy,
            IOfflineSynchronizationInfo oInfo, Action<TimeSpan> keepAlive, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the same info object as the fast path and returns a bool about whether that path
        /// applies.
        /// </summary>
        bool HackIsFastSynchronizationApplicable(IOfflineSynchronizationInfo oInfo);
    }

    public interface ISupportSpecialInputs
    {
        Task<SpecialInputsState> GetSpecialInputStates();
    }
}

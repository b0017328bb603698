/*
 * Declares a factory that builds or initializes rehydration records. Also declares a service that
 * starts, retries and removes rehydrations, exposes the current collection and raises
 * RehydrationsChanged.
 */
using Lantedor.Playback.Interfaces.CloudArchives;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Services
{
    public interface IRehydrationFactory
    {
        IRehydration Build(GuidId<CameraId> cameraId, DateTime startTime, DateTime endTime);
        /// <summary>
        /// Takes a list of existing records and returns a sequence of rehydration records.
        /// </summary>
        IEnumerable<IRehydration> Initialize(IReadOnlyList<IRehydration> rehydrations);
    }

    public interface IRehydrationService
    {
        bool IsPlaybackSequenceReportAvailable { get; }
        IReadOnlyCollection<IRehydration> Rehydrations { get; }

        event EventHandler RehydrationsChanged;

        void ShowRehydrationDialog();
        /// <summary>
        /// Starts rehydration for every given camera over one shared start-to-end window.
        /// </summary>
        Task StartRehydration(IEnumerable<GuidId<CameraId>> cameras, DateTime startTime, DateTime endTime);
        Task RetryRehydration(IEnumerable<IRehydration> rehydrations);
        void RemoveRehydration(IEnumerable<IRehydration> rehydrations);
    }
}

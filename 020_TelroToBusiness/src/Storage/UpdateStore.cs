using System;
using System.Linq;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// The products, updates and requests of the update service (<see cref="StoredUpdates"/>).
    /// Every change is written at once, so a restart reads it back.
    /// </summary>
    public class UpdateStore
    {
        private const string FileName = "updates.json";

        private readonly object _lock = new object();
        private readonly DataStore _dataStore;
        private readonly StoredUpdates _updates;

        public UpdateStore(DataStore dataStore)
        {
            _dataStore = dataStore;
            _updates = dataStore.Read<StoredUpdates>(FileName);

            // A run or download the service stopped in does not go on after a restart.
            var interrupted = _updates.Requests.Where(request => request.Status == UpdateRequestStatus.Waiting || request.Status == UpdateRequestStatus.Started || request.Status == UpdateRequestStatus.Downloaded).ToList();
            if (interrupted.Any())
            {
                Update(updates => interrupted.ForEach(request =>
                {
                    request.Status = UpdateRequestStatus.Failed;
                    request.Run.Items.Items.Where(item => item.InstallationState == InstallationProgress.InProgress).ToList().ForEach(item => item.InstallationState = InstallationProgress.Failure);
                }));
            }

            var interruptedDownloads = _updates.DownloadRequests.Where(download => download.Request.State.Status != DownloadStatus.Completed).ToList();
            if (interruptedDownloads.Any())
            {
                Update(updates => interruptedDownloads.ForEach(download => download.Request.State = new DownloadState { Status = DownloadStatus.Completed, Result = DownloadResult.Failure }));
            }
        }

        public T Read<T>(Func<StoredUpdates, T> read)
        {
            lock (_lock)
            {
                return read(_updates);
            }
        }

        public void Update(Action<StoredUpdates> change)
        {
            lock (_lock)
            {
                change(_updates);
                _dataStore.Write(FileName, _updates);
            }
        }
    }
}

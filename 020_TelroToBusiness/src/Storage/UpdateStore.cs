/*
 * Loads the updates file when it is built and marks as failed any request or gpack download still
 * unfinished in it, saving each correction at once.
 */
using System.Linq;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// The products, updates and requests of the update service (<see cref="StoredUpdates"/>).
    /// </summary>
    public class UpdateStore : StateStore<StoredUpdates>
    {
        private const string FileName = "updates.json";

        /// <summary>
        /// The base constructor has already read updates.json into the state, so the Read calls
        /// below see what was stored.
        /// </summary>
        public UpdateStore(DataStore dataStore) : base(dataStore, FileName)
        {
            // A run or download the service stopped in does not go on after a restart.
            var interrupted = Read(stored => stored.Requests.Where(request => request.Status == UpdateRequestStatus.Waiting || request.Status == UpdateRequestStatus.Started || request.Status == UpdateRequestStatus.Downloaded).ToList());
            // Skipping Update when the list is empty avoids rewriting the file for nothing.
            if (interrupted.Any())
            {
                // The list holds references to the stored request objects, so changing them here
                // changes the state that Update then writes.
                Update(updates => interrupted.ForEach(request =>
                {
                    request.Status = UpdateRequestStatus.Failed;
                    // Only items still in progress become failures; items that had already
                    // finished keep their outcome.
                    request.Run.Items.Items.Where(item => item.InstallationState == InstallationProgress.InProgress).ToList().ForEach(item => item.InstallationState = InstallationProgress.Failure);
                }));
            }

            var interruptedDownloads = Read(stored => stored.DownloadRequests.Where(download => download.Request.State.Status != DownloadStatus.Completed).ToList());
            if (interruptedDownloads.Any())
            {
                // An unfinished download is kept in the list and reported as completed with a
                // failure result.
                Update(updates => interruptedDownloads.ForEach(download => download.Request.State = new DownloadState { Status = DownloadStatus.Completed, Result = DownloadResult.Failure }));
            }
        }
    }
}

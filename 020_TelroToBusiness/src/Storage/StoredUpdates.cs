using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// What the online checks, downloads and installations leave in the data folder.
    /// </summary>
    public class StoredUpdates
    {
        public DateTime? LastOnlineCheck { get; set; }

        /// <summary>
        /// The products the online service knows, by which the installed ones are found; null
        /// until it was first asked.
        /// </summary>
        public List<ProductBlueprint> ProductBlueprints { get; set; }

        public List<ProductRelease> ProductReleases { get; set; } = new List<ProductRelease>();

        /// <summary>
        /// The updates of the last online check that are newer than the installed products, each
        /// with the state of its download or installation.
        /// </summary>
        public List<Update> Updates { get; set; } = new List<Update>();

        public List<CompatibilityAlert> CompatibilityAlerts { get; set; } = new List<CompatibilityAlert>();

        public List<StoredUpdateRequest> Requests { get; set; } = new List<StoredUpdateRequest>();

        /// <summary>
        /// The gpack downloads that peers and applications asked for, in the order they came.
        /// </summary>
        public List<StoredDownloadRequest> DownloadRequests { get; set; } = new List<StoredDownloadRequest>();
    }

    /// <summary>
    /// A download or installation request and its run.
    /// </summary>
    public class StoredUpdateRequest
    {
        public Guid Id { get; set; }

        public UpdateRequestStatus Status { get; set; }

        /// <summary>
        /// The items of the request and how each went.
        /// </summary>
        public InstallationRequest Run { get; set; }

        /// <summary>
        /// Whether the online service was sent the run's results.
        /// </summary>
        public bool IsReported { get; set; }
    }

    /// <summary>
    /// A download request of a peer or an application, with the gpack as the online service gives
    /// it and where its file goes.
    /// </summary>
    public class StoredDownloadRequest
    {
        public DownloadRequest Request { get; set; }

        public string DownloadUrl { get; set; }

        public long FileSize { get; set; }

        public string Hash { get; set; }

        public string FilePath { get; set; }
    }
}

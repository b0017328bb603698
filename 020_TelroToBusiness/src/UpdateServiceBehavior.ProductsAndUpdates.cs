using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Storage;
using TelroTo.Business.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Helpers;
using TelroTo.Common.Models;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;

namespace TelroTo.Business
{
    /// <summary>
    /// Products and updates: the installed products are the uninstall entries of the registry
    /// that the online service's blueprints name; the online check keeps the newer updates in the
    /// data folder (<see cref="UpdateStore"/>), where the download and installation requests run
    /// one at a time and are kept with their results.
    /// </summary>
    public partial class UpdateServiceBehavior
    {
        /// <summary>
        /// Code of the GetValidUpdates error of a system that the online service has not verified
        /// (it answers 403); the other codes are those of its error body.
        /// </summary>
        private const int SystemNotVerifiedErrorCode = 4;

        private static readonly Dictionary<Guid, GpackItemType> ProductTypes = new Dictionary<Guid, GpackItemType>
        {
            { ProductIds.SecurityCenter, GpackItemType.SecurityCenter },
            { ProductIds.SecurityCenterSdk, GpackItemType.SecurityCenterSdk },
            { ProductIds.SecurityCenterMobile, GpackItemType.SecurityCenterMobile },
            { ProductIds.LantedorUpdateService, GpackItemType.UpdateService },
            { ProductIds.LantedorSelfUpdater, GpackItemType.LantedorSelfUpdater },
            { ProductIds.Windows, GpackItemType.Windows },
            { ProductIds.SystemAvailabilityMonitor, GpackItemType.SystemAvailabilityMonitor },
            { ProductIds.StreamvaultControlPanel, GpackItemType.StreamvaultControlPanel },
            { ProductIds.Patroller, GpackItemType.Patroller },
            { ProductIds.Talrorix, GpackItemType.Talrorix }
        };

        private readonly UpdateStore _updates;
        private readonly IRegistryManager _registryManager;
        private readonly OnlineSession _onlineSession;
        private readonly GpackDownloader _gpackDownloader;
        private readonly GpackInstaller _gpackInstaller = new GpackInstaller();
        private readonly object _workLock = new object();

        /// <summary>
        /// What the service is busy with; one online check, download or installation at a time.
        /// </summary>
        private UpdateServiceState _updateServiceState = UpdateServiceState.Idle;

        #region Products and updates

        /// <summary>
        /// Never a null task: the host's timer waits on it. A disabled check has nothing to fail.
        /// </summary>
        public Task<bool> AutoOnlineCheck()
        {
            if (IsBackgroundCheckDisabled() || GetForceDisableBackgroundCheck())
            {
                _logger.TraceInformation("The automatic online check is disabled.");
                return Task.FromResult(true);
            }

            return Task.Run(() =>
            {
                try
                {
                    ExecuteBackgroundActions();
                    CheckForUpdate();
                    return true;
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, CommonResources.STE_LOG_ERROR_AUTO_ONLINE_CHECK);
                    return false;
                }
            });
        }

        /// <summary>
        /// Sends the results the online service did not get yet, and drops the cached updates that
        /// the installed versions no longer need.
        /// </summary>
        public void ExecuteBackgroundActions()
        {
            foreach (var request in _updates.Read(updates => updates.Requests.Where(r => !r.IsReported && IsEnded(r.Status)).ToList()))
            {
                Report(request);
            }

            DropInstalledUpdates();
        }

        /// <summary>
        /// A slave sends its products to its main update service; the others raise SendProducts.
        /// </summary>
        public void RaiseProducts()
        {
            if (GetGusType() != GusType.Slave)
            {
                SendProducts?.Invoke(this, EventArgs.Empty);
            }
            else if (_settings.Read(settings => settings.IsEnrollmentInitialized))
            {
                MasterService.SendProducts(GetProducts(product => true));
            }
        }

        public GusState GetGusState()
        {
            return new GusState { UpdateState = _updateServiceState, Version = typeof(UpdateServiceBehavior).Assembly.GetName().Version };
        }

        public GusVersionComparison GetGusVersionComparison(Version version)
        {
            var ownVersion = GetGusState().Version;
            return version == ownVersion ? GusVersionComparison.Equal
                : version == null || version < ownVersion ? GusVersionComparison.SlaveLower : GusVersionComparison.SlaveHigher;
        }

        public DateTime? GetLastOnlineCheck()
        {
            return _updates.Read(updates => updates.LastOnlineCheck);
        }

        /// <summary>
        /// Asks the online service for the updates of the installed products and keeps the newer
        /// ones, with the state of those already downloaded or installed. Throws CustomException
        /// while a download or installation runs, or when the online service is down or refuses
        /// the token.
        /// </summary>
        public IEnumerable<Update> CheckForUpdate()
        {
            StartWork(UpdateServiceState.Processing);
            try
            {
                var blueprints = _onlineSession.Call(service => service.GetProductBlueprints(false).ToList());
                var releases = _onlineSession.Call(service => service.GetProductReleases().ToList());
                _updates.Update(updates =>
                {
                    updates.ProductBlueprints = blueprints;
                    updates.ProductReleases = releases;
                });

                var products = ReadProducts();
                var configuration = _onlineSession.Call(service => service.GetUpdates(new GetUpdatesRequest
                {
                    SecurityCenterSystemId = _settings.Options.SecurityCenterSystemId,
                    Products = products,
                    IncludeSecurityCenterUpdates = true,
                    SelectedUpdateIds = new int[0]
                }));
                var found = configuration.Updates.Where(update => IsNewer(update, products)).ToList();
                _updates.Update(updates =>
                {
                    found.ForEach(update => update.State = updates.Updates.FirstOrDefault(cached => cached.Id == update.Id)?.State ?? new UpdateState());
                    updates.Updates = found;
                    updates.CompatibilityAlerts = configuration.CompatibilityAlerts?.ToList() ?? updates.CompatibilityAlerts;
                    updates.LastOnlineCheck = DateTime.Now;
                });
                _logger.TraceInformation("Online check: {0} update(s) for {1} installed product(s).", found.Count, products.Count);
                return found;
            }
            finally
            {
                EndWork();
            }
        }

        public IEnumerable<Product> GetProducts(Func<Product, bool> filter)
        {
            return GetUpdatableProducts().Where(filter).ToList();
        }

        public Product GetProduct(Guid id)
        {
            return GetUpdatableProducts().FirstOrDefault(product => product.IdEquals(id));
        }

        /// <summary>
        /// The installed products that the online service knows (its blueprints are asked for the
        /// first time they are needed).
        /// </summary>
        public IEnumerable<Product> GetUpdatableProducts()
        {
            if (_updates.Read(updates => updates.ProductBlueprints) == null)
            {
                var blueprints = _onlineSession.Call(service => service.GetProductBlueprints(false).ToList());
                _updates.Update(updates => updates.ProductBlueprints = blueprints);
            }

            return ReadProducts();
        }

        public IEnumerable<Update> GetCachedUpdates(Func<Update, bool> filter = null)
        {
            return _updates.Read(updates => updates.Updates.Where(filter ?? (update => true)).ToList());
        }

        /// <summary>
        /// The updates the online service finds valid for the products. Its refusals are
        /// GenericException codes: 1 no system id, 2 a system managed by support, 3 an invalid
        /// product list, 4 a system not verified.
        /// </summary>
        public IEnumerable<Update> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool includePrerequisites)
        {
            List<Update> updates;
            try
            {
                updates = _onlineSession.Call(service => service.GetValidUpdates(new GetValidUpdatesRequest
                {
                    SystemId = _settings.Options.SecurityCenterSystemId,
                    Products = products,
                    CompatibilityProducts = compatibilityProducts
                }).ToList());
            }
            catch (WebServiceException exception)
            {
                throw new GenericException(new[] { new Error<int>(exception.ErrorCode, exception.Message) }, exception.Message, exception);
            }
            catch (ForbiddenException exception)
            {
                throw new GenericException(new[] { new Error<int>(SystemNotVerifiedErrorCode, exception.Message) }, exception.Message, exception);
            }

            return includePrerequisites ? updates : updates.Where(update => !updates.Any(other => other.Prerequisite?.Hash == update.Hash)).ToList();
        }

        public Guid StartUpdateDownloads(int[] gpackIds)
        {
            return StartRequest(gpackIds, true);
        }

        public Guid StartUpdateInstallations(int[] gpackIds)
        {
            return StartRequest(gpackIds, false);
        }

        /// <summary>
        /// Null for an unknown request.
        /// </summary>
        public UpdateRequest GetUpdateRequest(Guid id)
        {
            var status = _updates.Read(updates => updates.Requests.FirstOrDefault(request => request.Id == id)?.Status);
            return status == null ? null : new UpdateRequest { Id = id, State = new UpdateRequestState { Status = status.Value } };
        }

        /// <summary>
        /// The release of that version of the product, as the online service names it.
        /// </summary>
        public ProductRelease GetProductRelease(Guid productId, Version version)
        {
            return _updates.Read(updates => updates.ProductReleases.FirstOrDefault(release => release.ProductId == productId && release.Version == version));
        }

        /// <summary>
        /// The messages the online service gives with the cached updates, by product.
        /// </summary>
        public IDictionary<GpackItemType, string> GetProductNotes()
        {
            return GetCachedUpdates(update => !string.IsNullOrWhiteSpace(update.OptionsInfo?.Message))
                .GroupBy(update => GetProductType(update.ProductId))
                .ToDictionary(group => group.Key, group => string.Join(Environment.NewLine, group.Select(update => update.OptionsInfo.Message).Distinct()));
        }

        /// <summary>
        /// For each update checked, the prerequisites that are neither installed nor checked.
        /// </summary>
        public IEnumerable<ProductWarnings> GetUpdateWarnings(List<ProductSelectedUpdate> selectedProducts)
        {
            var checkedIds = selectedProducts.Where(selected => selected.IsUpdateChecked).Select(selected => selected.Id).ToList();
            var updates = GetCachedUpdates();
            var products = ReadProducts();
            return updates.Where(update => checkedIds.Contains(update.Id))
                .GroupBy(update => GetProductType(update.ProductId))
                .Select(group => new ProductWarnings
                {
                    ProductType = group.Key,
                    Warnings = group.Select(update => GetPrerequisite(updates, update))
                        .Where(prerequisite => prerequisite != null && !checkedIds.Contains(prerequisite.Id) && IsNewer(prerequisite, products))
                        .Select(prerequisite => string.Format(CommonResources.STE_WARNING_PREREQUISITE_REQUIRED, prerequisite.DisplayName ?? prerequisite.Name))
                        .ToList()
                })
                .Where(warnings => warnings.Warnings.Any())
                .ToList();
        }

        /// <summary>
        /// The items of the download or installation that runs, none when idle.
        /// </summary>
        public IEnumerable<GpackItem> GetCurrentUpdateItems()
        {
            return _updates.Read(updates => updates.Requests.LastOrDefault(request => !IsEnded(request.Status))?.Run.Items.Items.ToList() ?? new List<GpackItem>());
        }

        /// <summary>
        /// The run of the last request that ended.
        /// </summary>
        public InstallationRequests GetLatestInstallationResults()
        {
            var latest = _updates.Read(updates => updates.Requests.LastOrDefault(request => IsEnded(request.Status))?.Run);
            return new InstallationRequests { InstallationRequestsList = latest == null ? new List<InstallationRequest>() : new List<InstallationRequest> { latest } };
        }

        /// <summary>
        /// The page learnt that this update service must be updated first: its product and updates
        /// are sent again (GetLocalProductsAndUpdates).
        /// </summary>
        public void LocalGusUpdateRequired()
        {
            GetLocalProductsAndUpdates?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The Security Center updates selected without the installation options that their setup
        /// needs.
        /// </summary>
        public IEnumerable<ProductUpdateInformation> RequireAdditionalInformation(List<ProductUpdateInformation> selectedProducts)
        {
            return selectedProducts.Where(selected => selected.Type == GpackItemType.SecurityCenter && !(selected.AdditionnalInformation?.Count > 0)).ToList();
        }

        public void DownloadAndInstall(ProductUpdateInformations productsToUpdate)
        {
            var gpackIds = productsToUpdate.ProductUpdateInformation.Select(product => product.Id).ToArray();
            StartRequest(gpackIds, !productsToUpdate.Install);
        }

        /// <summary>
        /// The browsers of the older generation got these through its hub, which is left out: this
        /// generation has no receiver for them, so they are only logged.
        /// </summary>
        public void SendLegacyProductsAndUpdates(LocalProductsAndUpdatesResults localProductsAndUpdates)
        {
            _logger.TraceDebug("Products and updates for the browsers: {0}", DescribeLegacyProducts(localProductsAndUpdates));
        }

        /// <summary>
        /// See <see cref="SendLegacyProductsAndUpdates"/>.
        /// </summary>
        public void SendLegacyProducts(LocalProductsAndUpdatesResults localProductsAndUpdates)
        {
            _logger.TraceDebug("Products for the browsers: {0}", DescribeLegacyProducts(localProductsAndUpdates));
        }

        #endregion

        #region Requests

        /// <summary>
        /// Starts a download or installation of cached updates, in the order their prerequisites
        /// ask. Throws CustomException for an unknown update, or while another one runs.
        /// </summary>
        private Guid StartRequest(int[] gpackIds, bool isDownloadOnly)
        {
            var updates = GetCachedUpdates();
            var requested = gpackIds.Distinct().Select(id => updates.FirstOrDefault(update => update.Id == id)).ToList();
            if (!requested.Any() || requested.Contains(null))
            {
                throw new CustomException(CommonResources.STE_ERROR_INVALID_REQUEST, new CustomFault(CommonResources.STE_ERROR_INVALID_REQUEST));
            }

            var products = ReadProducts();
            var request = new StoredUpdateRequest
            {
                Id = Guid.NewGuid(),
                Status = UpdateRequestStatus.Waiting,
                Run = new InstallationRequest
                {
                    Timestamp = DateTime.Now,
                    IsDownloadOnly = isDownloadOnly,
                    Items = new GpackItems { Items = requested.OrderBy(update => CountPrerequisites(requested, update)).Select((update, order) => ToGpackItem(update, order, requested, products)).ToList() }
                }
            };

            StartWork(isDownloadOnly ? UpdateServiceState.Downloading : UpdateServiceState.Installing);
            _updates.Update(stored => stored.Requests.Add(request));
            Task.Run(() => Run(request.Id));
            return request.Id;
        }

        /// <summary>
        /// Downloads every item, then installs them one after the other until one fails; reports
        /// the run to the online service.
        /// </summary>
        private void Run(Guid requestId)
        {
            var request = _updates.Read(updates => updates.Requests.First(r => r.Id == requestId));
            var items = request.Run.Items.Items;
            var updates = GetCachedUpdates();
            try
            {
                SetStatus(request, UpdateRequestStatus.Started);
                var succeeded = items.All(item => Download(item, updates.First(update => update.Id == item.Id), request.Run.IsDownloadOnly));
                if (succeeded && !request.Run.IsDownloadOnly)
                {
                    SetStatus(request, UpdateRequestStatus.Downloaded);
                    succeeded = items.All(item => Install(item, updates.First(update => update.Id == item.Id)));
                    DropInstalledUpdates();
                }

                _updates.Update(stored => items.Where(item => item.InstallationState == InstallationProgress.Waiting).ToList().ForEach(item => item.InstallationState = InstallationProgress.Canceled));
                SetStatus(request, succeeded ? UpdateRequestStatus.Succeeded : UpdateRequestStatus.Failed);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, $"The request {requestId} failed.");
                SetStatus(request, UpdateRequestStatus.Failed);
            }
            finally
            {
                EndWork();
            }

            Report(request);
        }

        private bool Download(GpackItem item, Update update, bool isDownloadOnly)
        {
            Begin(item, update, UpdateOperation.Download);
            var error = DownloadGpack(update.Id, update.DownloadUrl, update.FileSize, update.Hash, item.GpackLocation, null,
                percentage => _updates.Update(updates => updates.Updates.Where(u => u.Id == update.Id).ToList().ForEach(u => u.State.ProgressPercentage = percentage)), out var detail);
            return End(item, update, UpdateOperation.Download, error, detail, isDownloadOnly ? InstallationProgress.Success : InstallationProgress.Waiting);
        }

        private bool Install(GpackItem item, Update update)
        {
            Begin(item, update, UpdateOperation.Install);
            var error = _gpackInstaller.Install(item.GpackLocation, update is LantedorUpdate ? GpackInstaller.LantedorPackage : (update as GenericUpdate)?.InstallationInstructions, out var detail);
            return End(item, update, UpdateOperation.Install, error, detail, InstallationProgress.Success);
        }

        private void Begin(GpackItem item, Update update, UpdateOperation operation)
        {
            _updates.Update(updates =>
            {
                item.InstallationState = InstallationProgress.InProgress;
                updates.Updates.Where(u => u.Id == update.Id).ToList().ForEach(u => u.State = new UpdateState { Operation = operation, Status = UpdateStatus.Started });
            });
        }

        private bool End(GpackItem item, Update update, UpdateOperation operation, GusErrorCode? error, string detail, InstallationProgress success)
        {
            _updates.Update(updates =>
            {
                item.AddInstallationResultDetail(detail);
                item.InstallationSteps = string.Join(", ", new[] { item.InstallationSteps, $"{operation} {(error == null ? UpdateResult.Succeeded : UpdateResult.Failed)}" }.Where(step => !string.IsNullOrEmpty(step)));
                if (error != null)
                {
                    item.ErrorCodes.Add(error.Value);
                }

                item.InstallationState = error == null ? success : InstallationProgress.Failure;
                updates.Updates.Where(u => u.Id == update.Id).ToList().ForEach(u => u.State = new UpdateState
                {
                    Operation = operation,
                    Status = UpdateStatus.Ended,
                    Result = error == null ? UpdateResult.Succeeded : UpdateResult.Failed,
                    ProgressPercentage = 100
                });
            });
            return error == null;
        }

        /// <summary>
        /// Reads the installed versions again and drops the cached updates they no longer need.
        /// </summary>
        private void DropInstalledUpdates()
        {
            var products = ReadProducts();
            _updates.Update(updates => updates.Updates = updates.Updates.Where(update => IsNewer(update, products)).ToList());
        }

        private void SetStatus(StoredUpdateRequest request, UpdateRequestStatus status)
        {
            _updates.Update(updates => request.Status = status);
        }

        /// <summary>
        /// Sends the run's results to the online service; those it does not get are sent again by
        /// the background actions.
        /// </summary>
        private void Report(StoredUpdateRequest request)
        {
            try
            {
                var reported = _onlineSession.Call(service => service.SubmitInstallationRequest(request.Run));
                _updates.Update(updates => request.IsReported = reported);
            }
            catch (Exception exception)
            {
                _logger.TraceWarning(exception, $"The results of the request {request.Id} were not sent to the online service.");
            }
        }

        private void StartWork(UpdateServiceState state)
        {
            lock (_workLock)
            {
                if (_updateServiceState != UpdateServiceState.Idle)
                {
                    throw new CustomException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, new CustomFault(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST));
                }

                _updateServiceState = state;
            }
        }

        private void EndWork()
        {
            lock (_workLock)
            {
                _updateServiceState = UpdateServiceState.Idle;
            }
        }

        private static bool IsEnded(UpdateRequestStatus status)
        {
            return status == UpdateRequestStatus.Succeeded || status == UpdateRequestStatus.Failed || status == UpdateRequestStatus.OutOfDate;
        }

        #endregion

        #region Products

        /// <summary>
        /// The uninstall entries of the registry that the stored blueprints name: the products of
        /// Lantedor by their own classes, the others as generic products.
        /// </summary>
        private List<Product> ReadProducts()
        {
            var products = new List<Product>();
            foreach (var blueprint in _updates.Read(updates => updates.ProductBlueprints?.ToList()) ?? new List<ProductBlueprint>())
            {
                var version = _registryManager.GetProductVersionByProductNamePattern(blueprint.Regex);
                if (version == null)
                {
                    continue;
                }

                var product = ProductTypes.ContainsKey(blueprint.Id) ? new LantedorProduct() : (Product)new GenericProduct { HiddenFromUI = blueprint.HiddenFromUI };
                product.Id = blueprint.Id;
                product.Name = blueprint.Name;
                product.Version = version;
                products.Add(product);
            }

            return products;
        }

        /// <summary>
        /// An update is kept unless its product is installed at its version or a later one.
        /// </summary>
        private static bool IsNewer(Update update, IEnumerable<Product> products)
        {
            var installed = products.FirstOrDefault(product => product.IdEquals(update.ProductId))?.Version;
            return installed == null || update.Version == null || update.Version > installed;
        }

        private static GpackItemType GetProductType(Guid productId)
        {
            return ProductTypes.TryGetValue(productId, out var type) ? type : GpackItemType.Other;
        }

        private static Update GetPrerequisite(IEnumerable<Update> updates, Update update)
        {
            return update.Prerequisite == null ? null : updates.FirstOrDefault(other => string.Equals(other.Hash, update.Prerequisite.Hash, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// How many of the updates come before this one, prerequisite of prerequisite.
        /// </summary>
        private static int CountPrerequisites(List<Update> updates, Update update)
        {
            var count = 0;
            for (var prerequisite = GetPrerequisite(updates, update); prerequisite != null && count < updates.Count; prerequisite = GetPrerequisite(updates, prerequisite))
            {
                count++;
            }

            return count;
        }

        private GpackItem ToGpackItem(Update update, int order, List<Update> requested, List<Product> products)
        {
            return new GpackItem
            {
                Id = update.Id,
                Name = update.Name,
                DownloadUrl = update.DownloadUrl,
                GpackLocation = GpackDownloader.GetFilePath(GetDownloadFolder(), update.DownloadUrl),
                Hash = update.Hash,
                Type = GetProductType(update.ProductId),
                ProductId = update.ProductId,
                Version = update.Version,
                InstalledVersion = products.FirstOrDefault(product => product.IdEquals(update.ProductId))?.Version,
                FileSize = update.FileSize,
                Order = order,
                IsInstallable = update is GenericUpdate,
                IsPrerequisite = requested.Any(other => GetPrerequisite(requested, other) == update),
                PrerequisiteHash = update.Prerequisite?.Hash,
                PrerequisiteName = update.Prerequisite?.Name,
                InstallationState = InstallationProgress.Waiting,
                ErrorCodes = new List<GusErrorCode>()
            };
        }

        private static string DescribeLegacyProducts(LocalProductsAndUpdatesResults localProductsAndUpdates)
        {
            return string.Join(", ", localProductsAndUpdates?.LocalProductsAndUpdates?.Select(product => $"{product.ProductName} {product.InstalledVersion}{product.FriendlyVersionName}") ?? Enumerable.Empty<string>());
        }

        #endregion
    }
}

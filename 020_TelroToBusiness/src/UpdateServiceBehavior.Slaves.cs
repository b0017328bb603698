/*
 * Keeps the main update service's slaves and carries the traffic between it and them, on both
 * sides. On the main side, each slave is stored by its GUS id with the certificate it first
 * presented, pinned as base64 data and a SHA-256 thumbprint; Authenticate later accepts only that
 * certificate. Enrollment, approval, recruitment and configuration change the stored slave, and
 * commands go out through `Send` over the slave connections, with answers coming back through the
 * `SetSlave...` methods. On the slave side, `Recruit` and `AutoEnroll` set up and perform
 * enrollment, and `SetEnrollmentState` opens or closes the hub connection whose messages
 * `OnMasterMessage` handles. `_transitions` and `_updateResultCallbacks` hold the in-memory state
 * shared between a command and its later answer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using TelroTo.Business.Authentication;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.Exceptions;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.SignalRProxy;
using TelroTo.Business.SignalRProxy.Attributes;
using TelroTo.Business.Storage;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Models;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;
using ClientCertificateAuthenticationRequest = TelroTo.Core.Models.ClientCertificateAuthenticationRequest;
using Message = TelroTo.Business.Model.MasterMessages.Message;
using SM = TelroTo.Business.SignalRProxy.Models;
using Update = TelroTo.Business.Model.Updates.Update;

namespace TelroTo.Business
{
    /// <summary>
    /// Master and slaves. The main update service keeps its slaves in the data folder
    /// (<see cref="SlaveStore"/>) with the certificate each enrolled with, pinned: a slave is known by
    /// its GUS id and that certificate. A new slave waits for approval (Pending), unless the main
    /// update service recruited its machine or it runs on the same machine; the main update service
    /// commands its slaves over the SignalR hub "Master". A slave enrolls with its GUS certificate as
    /// the client certificate, reports its state, products, updates and results, and once enrolled
    /// connects to the hub and carries out what it is sent.
    /// </summary>
    public partial class UpdateServiceBehavior
    {
        /// <summary>
        /// Claim type under which `Authenticate` puts the slave's id; it is only compared as an
        /// identifier.
        /// </summary>
        private const string GusIdClaimType = "https://schemas.lantedor.com/gus/identity/claims/v1/gusid";
        /// <summary>
        /// How long `GetSlaveUpdateResultsAsync` waits for the slave's answer before giving null.
        /// </summary>
        private static readonly TimeSpan SlaveAnswerTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Limit on the TCP connect in `ReadCertificate`; the TLS handshake after it has no limit
        /// here.
        /// </summary>
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Pending answers keyed by callback id: an entry is added before the request is sent and
        /// removed by whichever of the answer or the timeout comes first.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TaskCompletionSource<InstallationRequests>> _updateResultCallbacks = new ConcurrentDictionary<Guid, TaskCompletionSource<InstallationRequests>>();
        /// <summary>
        /// Per-slave progress of updates started from here, keyed case-insensitively like the slave
        /// ids: `Waiting` once a product update message is sent, and `Completed` when that slave
        /// later reports itself idle.
        /// </summary>
        private readonly ConcurrentDictionary<string, SlaveTransitionState> _transitions = new ConcurrentDictionary<string, SlaveTransitionState>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Guards `_masterConnection` so that starting and stopping from enrollment, recruitment
        /// and hub messages never leaves two connections open.
        /// </summary>
        private readonly object _masterConnectionLock = new object();
        private IMasterSignalRProxy _masterConnection;

        /// <summary>
        /// The main update service, reached at its address on this service's HTTPS port with the GUS
        /// certificate as the client certificate.
        /// </summary>
        private IMasterService MasterService => _masterService(new MasterServiceOptions
        {
            BaseAddress = new Uri($"https://{GetMasterAddress()}:{GlobalConstants.GetHttpsWebApiPort()}/"),
            GusId = GusId,
            ClientCertificate = GetGusCertificate()
        });

        /// <summary>
        /// Null when no thumbprint is configured or when `TryGetGusCertificate` finds nothing;
        /// callers pass that null on as the client certificate.
        /// </summary>
        private X509Certificate2 GetGusCertificate()
        {
            var thumbprint = GetGusCertificateThumbprint();
            return string.IsNullOrWhiteSpace(thumbprint) ? null : GusCertificateHelper.TryGetGusCertificate(thumbprint);
        }

        #region Master and slaves

        /// <summary>
        /// A slave whose enrollment is initialized enrolls (again) with its main update service; the
        /// others have nothing to do.
        /// </summary>
        public void AutoEnroll()
        {
            // A master, a standalone service, or a slave that was never recruited or set up
            // returns here without contacting anyone.
            if (GetGusType() != GusType.Slave || !_settings.Read(settings => settings.IsEnrollmentInitialized))
            {
                return;
            }

            // `MasterService` builds a fresh client with the current master address and
            // certificate each time it is read. The main side pins this certificate only if none
            // is pinned yet.
            var state = MasterService.Enroll(new SlaveEnrollmentRequest { GusId = GusId, Name = GetGusMachineName(), Certificate = GetGusCertificate() });
            _logger.TraceInformation($"Enrollment with {GetMasterAddress()}: {state}.");
            // Stores the answer, then opens the hub connection and reports only when the answer is
            // `Enrolled`.
            SetEnrollmentState(state);
        }

        /// <summary>
        /// The identity of a slave whose pinned certificate is the one presented; null otherwise, and
        /// for a rejected slave.
        /// </summary>
        public ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request)
        {
            // A null request, a missing certificate or a missing GUS id ends in the null return
            // below.
            var thumbprint = request?.Certificate?.GetCertificateThumbprintSha256();
            var slave = FindSlave(request?.GusId);
            // A `Pending` slave is accepted, so it can report before approval; only `Rejected` is
            // refused. The thumbprint comparison ignores case.
            if (slave == null || thumbprint == null || slave.EnrollmentState == SlaveEnrollmentState.Rejected ||
                !string.Equals(slave.CertificateThumbprintSha256, thumbprint, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // When no name was stored, the id stands in as the name.
            return new ClaimsIdentity(new[] { new Claim(GusIdClaimType, slave.Id), new Claim(ClaimTypes.Name, slave.Name ?? slave.Id) }, "ClientCertificate");
        }

        public bool IsPreviouslyEnrolledOrDefault(string gusId)
        {
            // False for a blank or unknown id, and for a slave that is `Pending` or `Rejected`.
            return FindSlave(gusId)?.EnrollmentState == SlaveEnrollmentState.Enrolled;
        }

        /// <summary>
        /// Records the slave and pins its certificate the first time; later enrollments keep the
        /// pinned certificate (a new one is pinned by UpdateSlaveCertificate or
        /// ReplaceSlaveCertificate). Throws ValidationException without a GUS id or a certificate, or
        /// on a service that is not the main one.
        /// </summary>
        public SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest slaveEnrollmentRequest)
        {
            // Only a master accepts enrollments, and both the id and the certificate are needed,
            // because the certificate becomes the slave's credential.
            if (GetGusType() != GusType.Master || string.IsNullOrWhiteSpace(slaveEnrollmentRequest?.GusId) || slaveEnrollmentRequest.Certificate == null)
            {
                throw new ValidationException((int)ConfigurationErrors.Workstations, CommonResources.STE_ERROR_INVALID_REQUEST);
            }

            // Compared below with the pinned thumbprint when one already exists.
            var thumbprint = slaveEnrollmentRequest.Certificate.GetCertificateThumbprintSha256();
            var state = SlaveEnrollmentState.None;
            // The lookup, creation, pinning and promotion all happen in one `Update` call, so they
            // change the store together.
            _slaves.Update(stored =>
            {
                // Ids match case-insensitively, so "ABC" and "abc" are the same slave.
                var slave = stored.Slaves.FirstOrDefault(s => IsSlave(s, slaveEnrollmentRequest.GusId));
                if (slave == null)
                {
                    // An unknown id becomes a new slave in the `Pending` state.
                    slave = new StoredSlave { Id = slaveEnrollmentRequest.GusId, State = new GusState(), EnrollmentState = SlaveEnrollmentState.Pending };
                    stored.Slaves.Add(slave);
                }

                // Pins the presented certificate on first contact, and also for a workstation that
                // `SetWorkstations` added without one. A different certificate later is only
                // logged, and `Authenticate` keeps refusing it until it is pinned through
                // `UpdateSlaveCertificate` or `ReplaceSlaveCertificate`.
                if (slave.Certificate == null)
                {
                    Pin(slave, slaveEnrollmentRequest.Certificate);
                }
                else if (!string.Equals(slave.CertificateThumbprintSha256, thumbprint, StringComparison.OrdinalIgnoreCase))
                {
                    _logger.TraceWarning($"Slave {slave.Id} enrolled with certificate {thumbprint}; {slave.CertificateThumbprintSha256} stays pinned.");
                }

                // Recruitment recorded the thumbprint the machine presented on its HTTPS port.
                // Every matching copy is consumed here, matched against the pinned thumbprint.
                // Example: the main service recruits a machine presenting thumbprint T; that
                // machine first enrolls with certificate T, so T is pinned, removed from the list,
                // and recruited is true.
                var recruited = stored.RecruitedThumbprints.RemoveAll(recruit => string.Equals(recruit, slave.CertificateThumbprintSha256, StringComparison.OrdinalIgnoreCase)) > 0;
                // Only a `Pending` slave is promoted. A `Rejected` slave stays rejected even when
                // it was recruited or is local.
                if (slave.EnrollmentState == SlaveEnrollmentState.Pending && (recruited || slaveEnrollmentRequest.IsLocal))
                {
                    slave.EnrollmentState = SlaveEnrollmentState.Enrolled;
                }

                // The name and the sync time are refreshed on every enrollment, whatever the
                // state.
                slave.Name = slaveEnrollmentRequest.Name;
                slave.LastSync = DateTime.Now;
                // Captured out of the closure, since `Update` returns nothing here.
                state = slave.EnrollmentState;
            });
            _logger.TraceInformation($"Slave {slaveEnrollmentRequest.GusId} ({slaveEnrollmentRequest.Name}) enrolled: {state}.");
            return state;
        }

        public Slave GetSlave(string slaveId)
        {
            var slave = FindSlave(slaveId);
            // `ToSlave` adds the live connection state to the stored data.
            return slave == null ? null : ToSlave(slave);
        }

        public IEnumerable<Slave> GetSlaves(Func<Slave, bool> filter = null)
        {
            // The stored list is copied inside `Read` and mapped outside it, so the filter sees
            // the full `Slave`, including `ConnectionState`.
            return _slaves.Read(stored => stored.Slaves.ToList()).Select(ToSlave).Where(filter ?? (slave => true)).ToList();
        }

        /// <summary>
        /// A slave that waited for an update started from here has done once it is idle again.
        /// </summary>
        public void SetSlaveGusState(string gusId, GusState gusState)
        {
            // The state is stored for any known slave, but only a report of `Idle` can end a
            // transition.
            if (UpdateSlave(gusId, slave => slave.State = gusState) && gusState?.UpdateState == UpdateServiceState.Idle)
            {
                // `TryUpdate` changes only a `Waiting` entry; a slave with no entry, or one
                // already `Completed`, is left alone.
                _transitions.TryUpdate(gusId, SlaveTransitionState.Completed, SlaveTransitionState.Waiting);
            }
        }

        public void SetSlaveProducts(string gusId, List<Product> products)
        {
            // Replaces the whole stored list; an unknown slave is only logged by `UpdateSlave`.
            UpdateSlave(gusId, slave => slave.Products = products);
        }

        public void SetSlaveUpdates(string gusId, List<Update> updates)
        {
            UpdateSlave(gusId, slave => slave.Updates = updates);
        }

        public void SetSlaveAlerts(string gusId, List<Alert> alerts)
        {
            UpdateSlave(gusId, slave => slave.Alerts = alerts);
        }

        /// <summary>
        /// The answer to a GetUpdateResultsMessage: the task waiting for that callback id completes.
        /// </summary>
        public void SetSlaveUpdateResults(AsyncCallback<InstallationRequests> updateResults)
        {
            // Removing before completing means only one answer per callback id is used. An answer
            // arriving after the timeout has already removed the id lands in the else branch.
            if (_updateResultCallbacks.TryRemove(updateResults.Id, out var callback))
            {
                // Completes the task that `GetSlaveUpdateResultsAsync` awaits with the payload.
                callback.TrySetResult(updateResults.Payload);
            }
            else
            {
                _logger.TraceWarning($"Update results of an unknown request {updateResults.Id}.");
            }
        }

        public bool ApproveSlave(string slaveId)
        {
            // Also sends the new state, and then the configuration, to the slave if it is
            // connected.
            return SetSlaveEnrollmentState(slaveId, SlaveEnrollmentState.Enrolled);
        }

        public bool RejectSlave(string slaveId)
        {
            // The slave is told as well; `Authenticate` refuses it from now on.
            return SetSlaveEnrollmentState(slaveId, SlaveEnrollmentState.Rejected);
        }

        public bool DeleteSlave(string slaveId)
        {
            var deleted = false;
            // Removes every entry with a case-insensitive id match, and its pinned certificate
            // with it, so the slave no longer authenticates until it enrolls again as `Pending`.
            _slaves.Update(stored => deleted = stored.Slaves.RemoveAll(slave => IsSlave(slave, slaveId)) > 0);
            return deleted;
        }

        public Session GetSession(string slaveId)
        {
            // Null when the slave has no live connection; `ToSlave` reads that null as
            // `Disconnected`.
            return _slaveConnections.GetSession(slaveId);
        }

        /// <summary>
        /// On the recruited machine: checked against its administrators, its state and the main
        /// update service's certificate; it then becomes a slave of that main update service and
        /// enrolls. The refusals are GenericException codes of RecruitmentErrorCodes.
        /// </summary>
        public void Recruit(MasterRecruitmentRequest masterRecruitmentRequest)
        {
            var request = masterRecruitmentRequest.RecruitmentRequest;
            // The first check runs before any network access; a null request or null credentials
            // reach `IsAdministrator` as null values.
            if (!WindowsAccounts.IsAdministrator(request?.DomainUserCredentials?.Username, request?.DomainUserCredentials?.Password))
            {
                throw RecruitmentError(RecruitmentErrorCodes.RecruitmentInvalidDomainCredentials, CommonResources.STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE);
            }

            // Trimmed so that the comparison below and the stored address ignore surrounding
            // spaces.
            var mainGusAddress = request.MainGusAddress?.Trim();
            // The `&&` terms bind first. A master is always refused, and a slave only when it is
            // `Enrolled` with a different address. Example: an enrolled slave of "main1" recruited
            // by "main1" again passes, while one recruited by "main2" is refused.
            if (GetGusType() == GusType.Master || GetGusType() == GusType.Slave && _settings.Read(settings => settings.EnrollmentState) == SlaveEnrollmentState.Enrolled &&
                !string.Equals(GetMasterAddress(), mainGusAddress, StringComparison.OrdinalIgnoreCase))
            {
                throw RecruitmentError(RecruitmentErrorCodes.RecruitmentAlreadyEnrolled, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED);
            }

            // Reads the certificate the main address itself presents on the HTTPS port.
            var mainCertificate = ReadCertificate(mainGusAddress, out _);
            if (mainCertificate == null)
            {
                throw RecruitmentError(RecruitmentErrorCodes.RecruitmentConnectionError, CommonResources.STE_UNABLE_TO_REACH_THIS_MACHINE);
            }

            // The request must carry the same certificate that the address presents; otherwise the
            // recruiting service is not the one at that address.
            if (masterRecruitmentRequest.Certificate == null || masterRecruitmentRequest.Certificate.GetCertificateThumbprintSha256() != mainCertificate.GetCertificateThumbprintSha256())
            {
                throw RecruitmentError(RecruitmentErrorCodes.RecruitmentCertificateMismatch, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MASTER_GUS_CERTIFICATE_MISMATCH);
            }

            // State `None` together with `IsEnrollmentInitialized` is what lets `AutoEnroll`
            // proceed.
            _settings.Update(settings =>
            {
                settings.MasterAddress = mainGusAddress;
                settings.IsEnrollmentInitialized = true;
                settings.EnrollmentState = SlaveEnrollmentState.None;
            });
            // Closes any hub connection to a previous main update service before the new
            // enrollment.
            StopMasterConnection();
            _logger.TraceInformation($"Recruited by the main update service {mainGusAddress}.");
            // Enrollment runs in the background, so this call returns to the recruiting main
            // service without waiting for its own request back to it; failures there are only
            // logged.
            Task.Run(() =>
            {
                try
                {
                    AutoEnroll();
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, CommonResources.STE_LOG_ERROR_AUTO_ENROLL);
                }
            });
        }

        /// <summary>
        /// From the main update service: asks the machine to become its slave, over HTTPS to the
        /// machine that presents the certificate read first, with the GUS certificate as the client
        /// certificate. That machine is enrolled when it enrolls with that certificate. The
        /// refusals are GenericException codes of RecruitmentErrorCodes.
        /// </summary>
        public void Recruit(RecruitmentRequest recruitmentRequest)
        {
            // Null when the machine cannot be reached or presents no certificate.
            var thumbprint = ReadCertificate(recruitmentRequest.MachineAddress, out _)?.GetCertificateThumbprintSha256();
            if (thumbprint != null)
            {
                // Recorded before the call, because the recruited machine enrolls in the
                // background, possibly before this call returns, and `EnrollSlave` looks for the
                // thumbprint then.
                _slaves.Update(stored => stored.RecruitedThumbprints.Add(thumbprint));
            }

            try
            {
                var options = new SlaveServiceOptions
                {
                    BaseAddress = new Uri($"https://{recruitmentRequest.MachineAddress}:{GlobalConstants.GetHttpsWebApiPort()}/"),
                    ClientCertificate = GetGusCertificate()
                };
                // The validator limits the call to the machine that presented the certificate just
                // read.
                _slaveService(options, new ICertificateValidator[] { new PinnedCertificateValidator(thumbprint) }).Recruit(recruitmentRequest);
                _logger.TraceInformation($"Recruited {recruitmentRequest.MachineAddress}.");
            }
            catch (RecruitmentException exception)
            {
                // Only a recruitment refusal withdraws the recorded thumbprint; other exceptions
                // leave the method without that step.
                _slaves.Update(stored => stored.RecruitedThumbprints.Remove(thumbprint));
                _logger.TraceWarning(exception, $"Recruiting {recruitmentRequest.MachineAddress} failed ({exception.Error.ErrorCode}).");
                // Rewraps the refusal with the same error-list shape that `RecruitmentError`
                // builds on the recruited side.
                throw new GenericException(new[] { new Error<int>((int)exception.Error.ErrorCode, exception.Error.Message) }, exception.Message, exception);
            }
        }

        /// <summary>
        /// Asks the slave for the results of its last request; null when it is not connected or does
        /// not answer in time.
        /// </summary>
        public async Task<InstallationRequests> GetSlaveUpdateResultsAsync(string slaveId)
        {
            var callbackId = Guid.NewGuid();
            var callback = new TaskCompletionSource<InstallationRequests>();
            // Registered before sending, so an answer arriving right after the send finds its
            // callback.
            _updateResultCallbacks[callbackId] = callback;
            // When `Send` fails, the `&&` skips the wait entirely.
            if (Send(slaveId, new SM.GetUpdateResultsMessage { CallbackId = callbackId }) &&
                await Task.WhenAny(callback.Task, Task.Delay(SlaveAnswerTimeout)) == callback.Task)
            {
                // The task has already completed here, so `Result` does not block.
                return callback.Task.Result;
            }

            // Reached when the message was not sent or on timeout; the callback is dropped so a
            // late answer is only logged.
            _updateResultCallbacks.TryRemove(callbackId, out _);
            return null;
        }

        /// <summary>
        /// Sends each slave the download or installation of its selected updates; it waits for them
        /// (in transition) until it is idle again.
        /// </summary>
        public void UpdateSlaveProducts(SlavesUpdateInformation slavesUpdateInformation)
        {
            // A null request, or null details in it, sends nothing.
            foreach (var slave in slavesUpdateInformation?.SlaveProductUpdateInformations ?? Enumerable.Empty<Model.ProductModels.SlaveProductUpdateInformations>())
            {
                var information = slave.ProductUpdateInformations;
                // The `Install` flag picks installation; otherwise the updates are only
                // downloaded.
                SM.ProductUpdateMessage message = information.Install ? (SM.ProductUpdateMessage)new SM.InstallProductUpdateMessage() : new SM.DownloadProductUpdateMessage();
                message.GusId = slave.Id;
                // Only the update ids travel; the slave resolves them against its own cache.
                message.ProductUpdates = information.ProductUpdateInformation.Select(update => new SM.ProductUpdate { GpackId = update.Id }).ToList();
                // A slave that was not reached gets no transition, so
                // `AreSlavesInTransitionOrDefault` does not wait for it; a reached one goes back
                // to `Waiting` even if it was `Completed`.
                if (Send(slave.Id, message))
                {
                    _transitions[slave.Id] = SlaveTransitionState.Waiting;
                }
            }
        }

        public void GetSlaveUpdates()
        {
            // Asks only enrolled slaves. With no selected ids, each slave reports all its updates.
            GetSlaveUpdates(GetSlaves(slave => slave.EnrollmentState == SlaveEnrollmentState.Enrolled).Select(slave => new SlaveUpdateSelection { SlaveId = slave.Id }));
        }

        public void GetSlaveUpdates(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection)
        {
            foreach (var selection in slavesUpdateSelection)
            {
                // A null selection is sent as an empty list, which the slave reads as every
                // update.
                Send(selection.SlaveId, new SM.GetUpdatesMessage { SelectedUpdateIds = selection.SelectedUpdateIds?.ToList() ?? new List<int>() });
            }
        }

        public bool AreSlavesInTransitionOrDefault()
        {
            // `Completed` entries do not count; only slaves still `Waiting` do.
            return _transitions.Values.Any(state => state == SlaveTransitionState.Waiting);
        }

        public IEnumerable<SlaveTransition> GetServersTransitionOrDefault()
        {
            // Servers and workstations are split by `IsServer`, so every tracked slave falls in
            // exactly one of the two lists.
            return GetTransitions(IsServer);
        }

        public IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault()
        {
            return GetTransitions(slave => !IsServer(slave));
        }

        /// <summary>
        /// The workstations added ahead of their enrollment are enrolled as soon as they ask; those
        /// deleted are forgotten. Throws ValidationException for a workstation without its unique
        /// identifier.
        /// </summary>
        private void SetWorkstations(GusConfiguration configuration)
        {
            // Missing lists count as empty.
            var added = configuration.WorkstationsToAdd ?? new List<SlaveConfiguration>();
            var deleted = configuration.WorkstationsToDelete ?? new List<SlaveConfiguration>();
            // Checked before any change, so one bad entry leaves the store untouched.
            if (added.Concat(deleted).Any(workstation => string.IsNullOrWhiteSpace(workstation?.UniqueIdentifier)))
            {
                throw new ValidationException((int)ConfigurationErrors.Workstations, CommonResources.STE_ERROR_INVALID_REQUEST);
            }

            _slaves.Update(stored =>
            {
                // Deletions run first, so an id found in both lists is removed and then added back
                // as a fresh entry.
                stored.Slaves.RemoveAll(slave => deleted.Any(workstation => IsSlave(slave, workstation.UniqueIdentifier)));
                // New workstations start as `Enrolled` with no certificate; the first certificate
                // they enroll with is pinned by `EnrollSlave`. Ids that already exist are left as
                // they are.
                stored.Slaves.AddRange(added.Where(workstation => !stored.Slaves.Any(slave => IsSlave(slave, workstation.UniqueIdentifier)))
                    .Select(workstation => new StoredSlave { Id = workstation.UniqueIdentifier, Name = workstation.Identifier, State = new GusState(), EnrollmentState = SlaveEnrollmentState.Enrolled }));
            });
        }

        #endregion

        #region Certificates

        /// <summary>
        /// An authenticated slave's new certificate is pinned; false for an unknown slave.
        /// </summary>
        public bool UpdateSlaveCertificate(string slaveId, X509Certificate2 certificate)
        {
            // A null certificate throws instead of returning false, since `Pin` needs its raw
            // data.
            if (certificate == null)
            {
                throw new ValidationException((int)ConfigurationErrors.Workstations, CommonResources.STE_ERROR_INVALID_REQUEST);
            }

            // Replaces the pinned certificate outright; from then on `Authenticate` accepts only
            // the new one.
            return UpdateSlave(slaveId, slave => Pin(slave, certificate));
        }

        /// <summary>
        /// Pins the certificate that the slave's hub connection presents, when it is the one given;
        /// false otherwise.
        /// </summary>
        public bool ReplaceSlaveCertificate(string slaveId, string certificateThumbprint256)
        {
            // The certificate the slave's live hub connection presented. Without a session, or
            // with a different thumbprint, nothing changes.
            var certificate = GetSession(slaveId)?.ClientCertificate;
            if (certificate == null || !string.Equals(certificate.GetCertificateThumbprintSha256(), certificateThumbprint256, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return UpdateSlave(slaveId, slave => Pin(slave, certificate));
        }

        public PinnedCertificate GetSlavePinnedCertificate(string slaveId)
        {
            var slave = FindSlave(slaveId);
            // Rebuilds the certificate from the stored base64 DER data that `Pin` wrote.
            return slave?.Certificate == null ? null : new PinnedCertificate { Certificate = new X509Certificate2(Convert.FromBase64String(slave.Certificate)), ThumbprintSha256 = slave.CertificateThumbprintSha256 };
        }

        /// <summary>
        /// The certificate each machine presents on its HTTPS port, or why it could not be read.
        /// </summary>
        public Task<IEnumerable<CertificateResult>> GetCertificates(CertificatesRequest certificatesRequest)
        {
            // Addresses are probed one after another inside one task, each taking up to
            // `ConnectTimeout` to connect; `ToList` makes them run in that task rather than when
            // the result is enumerated.
            return Task.Run(() => (certificatesRequest?.Addresses ?? Enumerable.Empty<string>()).Select(address =>
            {
                var certificate = ReadCertificate(address, out var error);
                return new CertificateResult
                {
                    MachineAddress = address,
                    CertificateThumbprint = certificate == null ? null : new CertificateThumbprint { SHA1 = certificate.GetCertificateThumbprintSha1(), SHA256 = certificate.GetCertificateThumbprintSha256() },
                    Error = error
                };
            }).ToList().AsEnumerable());
        }

        #endregion

        #region Slave side

        /// <summary>
        /// What the main update service answered; an enrolled slave connects to its hub and reports.
        /// </summary>
        private void SetEnrollmentState(SlaveEnrollmentState state)
        {
            // The answer is stored before the connection changes, whatever it is.
            _settings.Update(settings => settings.EnrollmentState = state);
            if (state != SlaveEnrollmentState.Enrolled)
            {
                // Any state but `Enrolled` closes the hub connection; this includes `Pending`,
                // which waits for an `EnrollmentStateMessage` at a later enrollment.
                StopMasterConnection();
                return;
            }

            // `StartMasterConnection` does nothing when a connection already exists, so repeated
            // enrollments reuse it.
            StartMasterConnection();
            RaiseGusState();
            RaiseProducts();
        }

        private void StartMasterConnection()
        {
            // Checking and creating under the lock keeps only one connection at a time.
            lock (_masterConnectionLock)
            {
                if (_masterConnection != null)
                {
                    return;
                }

                _masterConnection = _masterSignalRProxy(new MasterSignalRProxyOptions { MasterAddress = GetMasterAddress(), GusId = GusId, ClientCertificate = GetGusCertificate() });
                // The handler is attached before `Start`, so messages that arrive once the
                // connection runs reach `OnMasterMessage`.
                _masterConnection.ExecuteMessageEvent += OnMasterMessage;
                _masterConnection.Start();
            }
        }

        private void StopMasterConnection()
        {
            lock (_masterConnectionLock)
            {
                // After this, `StartMasterConnection` builds a new connection with the current
                // address and certificate.
                _masterConnection?.Dispose();
                _masterConnection = null;
            }
        }

        /// <summary>
        /// Carries out a message of the main update service with the products and updates members,
        /// and answers through the master service.
        /// </summary>
        private void OnMasterMessage(object sender, Message message)
        {
            _logger.TraceInformation($"{message.GetType().Name} from the main update service.");
            try
            {
                switch (message)
                {
                    case ProductUpdateMessage productUpdate:
                        // A message without updates becomes an empty id list.
                        var gpackIds = productUpdate.ProductUpdates?.Select(update => update.GpackId).ToArray() ?? new int[0];
                        // Ids missing from the cached updates trigger a check first, so the
                        // request can find them.
                        if (gpackIds.Except(GetCachedUpdates().Select(update => update.Id)).Any())
                        {
                            CheckForUpdate();
                        }

                        // Starts the installation or download and keeps its id for the polling
                        // below.
                        var requestId = productUpdate is InstallProductUpdateMessage ? StartUpdateInstallations(gpackIds) : StartUpdateDownloads(gpackIds);
                        RaiseGusState();
                        // Polls every second in the background until the request ends or can no
                        // longer be found, then reports the final state and products.
                        Task.Run(async () =>
                        {
                            // The pattern is false when `GetUpdateRequest` returns null, which
                            // also ends the loop.
                            while (GetUpdateRequest(requestId)?.State.Status is UpdateRequestStatus status && !IsEnded(status))
                            {
                                await Task.Delay(1000);
                            }

                            RaiseGusState();
                            RaiseProducts();
                        });
                        break;
                    case GetUpdatesMessage getUpdates:
                        var selected = getUpdates.SelectedUpdateIds?.ToList() ?? new List<int>();
                        // An empty selection sends all updates found; otherwise only the selected
                        // ids.
                        MasterService.SendUpdates(CheckForUpdate().Where(update => !selected.Any() || selected.Contains(update.Id)).ToList());
                        MasterService.SendAlerts(_updates.Read(updates => updates.CompatibilityAlerts.ToList()));
                        break;
                    case GetUpdateResultsMessage getUpdateResults:
                        // Echoes the callback id so the main service's `SetSlaveUpdateResults`
                        // completes the right waiting task.
                        MasterService.SendUpdateResults(getUpdateResults.CallbackId, GetLatestInstallationResults());
                        break;
                    case SetConfigurationMessage setConfiguration:
                        var configuration = setConfiguration.MasterConfiguration;
                        _settings.Update(settings =>
                        {
                            // A null configuration or a null member keeps the current setting.
                            settings.IsBackgroundCheckDisabled = configuration?.DisableAutoUpdate ?? settings.IsBackgroundCheckDisabled;
                            settings.IsLocalMachineOnly = configuration?.DisableWebInterfaceExternally ?? settings.IsLocalMachineOnly;
                        });
                        break;
                    case EnrollmentStateMessage enrollmentState:
                        // A state other than `Enrolled` disposes the very connection that
                        // delivered this message.
                        SetEnrollmentState(enrollmentState.EnrollmentState);
                        break;
                }
            }
            catch (Exception exception)
            {
                // Every failure is logged here, so none leaves the event handler.
                _logger.TraceError(exception, $"The {message.GetType().Name} of the main update service failed.");
            }
        }

        #endregion

        #region Main side

        private StoredSlave FindSlave(string slaveId)
        {
            // A blank id returns null without reading the store.
            return string.IsNullOrWhiteSpace(slaveId) ? null : _slaves.Read(stored => stored.Slaves.FirstOrDefault(slave => IsSlave(slave, slaveId)));
        }

        private static bool IsSlave(Slave slave, string slaveId)
        {
            // Case-insensitive, the single rule for matching slave ids in this class.
            return string.Equals(slave.Id, slaveId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// False for an unknown slave.
        /// </summary>
        private bool UpdateSlave(string slaveId, Action<StoredSlave> change)
        {
            // Set inside the closure, since `Update` returns nothing here.
            var found = false;
            _slaves.Update(stored =>
            {
                var slave = stored.Slaves.FirstOrDefault(s => IsSlave(s, slaveId));
                if (slave != null)
                {
                    change(slave);
                    // Any change from a slave counts as a sync.
                    slave.LastSync = DateTime.Now;
                    found = true;
                }
            });
            if (!found)
            {
                _logger.TraceWarning($"No slave {slaveId}.");
            }

            return found;
        }

        private static void Pin(StoredSlave slave, X509Certificate2 certificate)
        {
            // Stores the DER bytes as base64; `GetSlavePinnedCertificate` decodes them again.
            slave.Certificate = Convert.ToBase64String(certificate.RawData);
            slave.CertificateThumbprintSha256 = certificate.GetCertificateThumbprintSha256();
        }

        /// <summary>
        /// The slave's new enrollment state, sent to it over the hub, and the configuration with an
        /// approval.
        /// </summary>
        private bool SetSlaveEnrollmentState(string slaveId, SlaveEnrollmentState state)
        {
            // An unknown slave returns false before anything is sent.
            if (!UpdateSlave(slaveId, slave => slave.EnrollmentState = state))
            {
                return false;
            }

            // Sent only if connected; an unconnected slave learns the stored state from the return
            // value of `EnrollSlave` when it next enrolls. The enums are converted by their
            // numeric value.
            Send(slaveId, new SM.EnrollmentStateMessage { EnrollmentState = (SM.SlaveEnrollmentState)state });
            if (state == SlaveEnrollmentState.Enrolled)
            {
                // Approval also pushes this service's auto-update and local-only settings.
                SendConfiguration(slaveId);
            }

            return true;
        }

        private void SendConfiguration(string slaveId)
        {
            Send(slaveId, new SM.SetConfigurationMessage
            {
                MasterConfiguration = new SM.MasterConfiguration { DisableAutoUpdate = IsBackgroundCheckDisabled(), DisableWebInterfaceExternally = IsLocalMachineOnly() }
            });
        }

        /// <summary>
        /// Sends the message to the slave's "execute", with the message id of its type; false when the
        /// slave is not connected.
        /// </summary>
        private bool Send(string slaveId, SM.Message message)
        {
            // Every message type sent must carry `MessageIdAttribute`, whose string must parse as
            // a `Guid`.
            message.Id = Guid.Parse(message.GetType().GetCustomAttribute<MessageIdAttribute>().Id);
            // Each send gets a fresh request id.
            message.RequestId = Guid.NewGuid();
            var sent = _slaveConnections.Execute(slaveId, message);
            if (!sent)
            {
                _logger.TraceWarning($"Slave {slaveId} is not connected; {message.GetType().Name} not sent.");
            }

            return sent;
        }

        private Slave ToSlave(StoredSlave slave)
        {
            // A live session means `Connected`; its status falls back to `None`.
            var session = _slaveConnections.GetSession(slave.Id);
            return new Slave
            {
                Id = slave.Id,
                Name = slave.Name,
                LastSync = slave.LastSync,
                State = slave.State,
                Products = slave.Products ?? new List<Product>(),
                Updates = slave.Updates ?? new List<Update>(),
                Alerts = slave.Alerts ?? new List<Alert>(),
                EnrollmentState = slave.EnrollmentState,
                ConnectionState = session == null ? ConnectionState.Disconnected : ConnectionState.Connected,
                ConnectionStatus = session?.ConnectionStatus ?? ConnectionStatus.None
            };
        }

        /// <summary>
        /// A server runs Security Center as one of its servers.
        /// </summary>
        private static bool IsServer(Slave slave)
        {
            // True only when the Security Center product is a `SecurityCenter` with a `ServerId`.
            return ((slave.Products?.FirstOrDefault(product => product.IdEquals(ProductIds.SecurityCenter)) as SecurityCenter)?.ServerId).HasValue;
        }

        private IEnumerable<SlaveTransition> GetTransitions(Func<Slave, bool> filter)
        {
            // Only slaves with an entry in `_transitions` are listed, with the state they have at
            // this moment.
            return GetSlaves(filter).Where(slave => _transitions.ContainsKey(slave.Id))
                .Select(slave => new SlaveTransition { Name = slave.Name, TransitionState = _transitions[slave.Id] })
                .ToList();
        }

        #endregion

        /// <summary>
        /// The certificate that the machine presents on this service's HTTPS port; null with the
        /// reason when it can't be read.
        /// </summary>
        private static X509Certificate2 ReadCertificate(string address, out KeyValuePair<CertificateResultErrorTypes, string>? error)
        {
            error = null;
            try
            {
                using (var client = new TcpClient())
                {
                    // A blank address and a connection that does not finish within
                    // `ConnectTimeout` are both reported as not responding.
                    if (string.IsNullOrWhiteSpace(address) || !client.ConnectAsync(address, GlobalConstants.GetHttpsWebApiPort()).Wait(ConnectTimeout))
                    {
                        error = new KeyValuePair<CertificateResultErrorTypes, string>(CertificateResultErrorTypes.SlaveNotResponding, CommonResources.STE_UNABLE_TO_REACH_THIS_MACHINE);
                        return null;
                    }

                    // The callback accepts every certificate so the presented one can be read
                    // whatever its chain or name; callers decide by comparing thumbprints.
                    using (var stream = new SslStream(client.GetStream(), false, (sender, certificate, chain, errors) => true))
                    {
                        // The address serves as the TLS target host name.
                        stream.AuthenticateAsClient(address);
                        if (stream.RemoteCertificate == null)
                        {
                            error = new KeyValuePair<CertificateResultErrorTypes, string>(CertificateResultErrorTypes.NoCertificateFound, CommonResources.STE_UNABLE_TO_REACH_THIS_MACHINE);
                            return null;
                        }

                        // Wraps the presented certificate as an `X509Certificate2` for the
                        // thumbprint helpers.
                        return new X509Certificate2(stream.RemoteCertificate);
                    }
                }
            }
            catch (Exception exception) when (exception is AggregateException || exception is SocketException)
            {
                // `Wait` wraps connection failures in `AggregateException`, so the innermost
                // message is reported.
                error = new KeyValuePair<CertificateResultErrorTypes, string>(CertificateResultErrorTypes.SlaveNotResponding, exception.GetBaseException().Message);
            }
            catch (Exception exception)
            {
                // Any other failure, such as a failed handshake, is reported as `Unknown`.
                error = new KeyValuePair<CertificateResultErrorTypes, string>(CertificateResultErrorTypes.Unknown, exception.Message);
            }

            return null;
        }

        private static GenericException RecruitmentError(RecruitmentErrorCodes code, string message)
        {
            // One error with the code and the message, which also becomes the exception's message.
            return new GenericException(new[] { new Error<int>((int)code, message) }, message);
        }

        /// <summary>
        /// Accepts only the server certificate of that SHA-256 thumbprint.
        /// </summary>
        private class PinnedCertificateValidator : ICertificateValidator
        {
            /// <summary>
            /// SHA-256 thumbprint read from the machine before the call; compared ignoring case.
            /// </summary>
            private readonly string _thumbprintSha256;

            public PinnedCertificateValidator(string thumbprintSha256)
            {
                _thumbprintSha256 = thumbprintSha256;
            }

            public bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                // A missing certificate, or a null pinned thumbprint, never matches, so the
                // connection is refused.
                return certificate != null && string.Equals(new X509Certificate2(certificate).GetCertificateThumbprintSha256(), _thumbprintSha256, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}

/*
 * Groups camera health warnings by warning type, so many reports of one warning on many cameras
 * from many agents collapse into one message per type. Reports enter through ProcessEvent, are
 * resolved to a camera or fusion stream guid, and stored per type, then per camera, then per
 * reporting agent, with a one-shot timer per entry that expires it unless renewed. Removing
 * entities, removing an agent, and timer expiry prune that state. Every change runs in a delegate
 * pushed to the worker thread, and RefreshWarning rebuilds the localized message and details,
 * raising CameraWarningsForRoleChanged only when either text differs from the last one raised.
 */
using Lantedor.Archiver.Common.Enums;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Lantedor.Archiver.Common.HealthMonitoring
{
    /// <summary>
    /// Manages health message regarding issue on cameras and group what affect a given camera.
    /// 
    /// Ex: Multiple warnings of the same type on 1 camera => only 1 warning report
    /// </summary>
    public class CameraWarningGrouper : IDisposable
    {
        /// <summary>
        /// Resolves raw entity ids to camera or fusion stream guids and reports entity removals
        /// through EntitiesRemoved.
        /// </summary>
        private readonly ICameraGuidFinder m_entityProvider;
        private readonly ILogger m_logger;
        /// <summary>
        /// Every read and write of the dictionaries below happens inside delegates pushed here.
        /// </summary>
        private IBasicWorkerThread m_workerThread;
        /// <summary>
        /// Reverse index from camera guid to the warning states that mention it; the values are the
        /// same EntityWarningState objects held in m_activeWarningsByType, which lets
        /// OnEntitiesRemoved find them without scanning every type.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<OmnicastEvent, EntityWarningState>> m_activeWarningsByEntity = new Dictionary<Guid, Dictionary<OmnicastEvent, EntityWarningState>>(FairGuidComparer.Default);
        /// <summary>
        /// One state per warning type; its Warnings map goes camera guid, then agent guid, then
        /// WarningEntry.
        /// </summary>
        private readonly Dictionary<OmnicastEvent, EntityWarningState> m_activeWarningsByType = new Dictionary<OmnicastEvent, EntityWarningState>();
        /// <summary>
        /// Retention settings last reported by each agent, read by RefreshWarning to build the
        /// header for each agent; entries are added by AddWarning.
        /// </summary>
        private readonly Dictionary<Guid, AgentConfig> m_ConfigByAgent = new Dictionary<Guid, AgentConfig>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraWarningGrouper" /> class.
        /// </summary>
        /// <param name="workerThread">The worker thread.</param>
        /// <param name="entityProvider">The entity provider.</param>
        /// <exception cref="System.ArgumentNullException">entityProvider</exception>
        public CameraWarningGrouper(IBasicWorkerThread workerThread, ICameraGuidFinder entityProvider)
        {
            Guard.ArgumentNotNull(entityProvider, "entityProvider");
            Guard.ArgumentNotNull(workerThread, "workerThread");

            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_entityProvider = entityProvider;
            m_workerThread = workerThread;

            // The subscription is removed in Dispose, so this grouper must be disposed to stop
            // receiving removals.
            entityProvider.EntitiesRemoved += OnEntitiesRemoved;
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing first keeps new removal work from being queued while the state is torn
            // down.
            m_entityProvider.EntitiesRemoved -= OnEntitiesRemoved;

            // PushAndBlock waits for the cleanup to run on the worker thread, so no timer callback
            // queued earlier can still find live entries afterwards.
            m_workerThread.PushAndBlock(delegate
            {
                foreach (EntityWarningState entityWarningState in m_activeWarningsByType.Values)
                {
                    foreach (var warningEntriesByAgent in entityWarningState.Warnings.Values)
                    {
                        foreach (var warningEntry in warningEntriesByAgent.Values)
                        {
                            // Disposing each timer stops it from queuing OnWarningExpiring for
                            // cleared state.
                            warningEntry.CleanupTimer.Dispose();
                        }
                    }
                    entityWarningState.Warnings.Clear();
                }
                m_activeWarningsByEntity.Clear();
                m_activeWarningsByType.Clear();
            });
        }

        #endregion IDisposable Members

        /// <summary>
        /// Triggered when a new health message indicating the camera as a health issue is received.
        /// </summary>
        public event EventHandler<CameraWarningsForRoleChangedEventArgs> CameraWarningsForRoleChanged;

        /// <summary>
        /// Drops every warning held for the removed entities, then recomputes the message of each
        /// affected warning type so the removed cameras vanish from it.
        /// </summary>
        private void OnEntitiesRemoved(object sender, Lantedor.EventArgs<IEnumerable<Guid>> e)
        {
            // Runs on the worker thread; the try block logs failures so one bad entity does not
            // surface as an exception from the worker.
            m_workerThread.Push(delegate
            {
                try
                {
                    foreach (Guid entityId in e.Data)
                    {
                        Dictionary<OmnicastEvent, EntityWarningState> warningStatesOnEntity;
                        // Entities with no active warning are skipped.
                        if (!m_activeWarningsByEntity.TryGetValue(entityId, out warningStatesOnEntity))
                        {
                            continue;
                        }

                        // Collects the states touched for this entity so each can be refreshed
                        // after its entries are gone.
                        List<EntityWarningState> updatedEntityWarnings = new List<EntityWarningState>(warningStatesOnEntity.Count);
                        foreach (EntityWarningState entityWarningState in warningStatesOnEntity.Values)
                        {
                            Dictionary<Guid, WarningEntry> warningEntriesByAgent;
                            if (!entityWarningState.Warnings.TryGetValue(entityId, out warningEntriesByAgent))
                            {
                                continue;
                            }
                            // Each agent's timer is disposed so it cannot fire later for a camera
                            // that no longer exists.
                            foreach (var warningEntry in warningEntriesByAgent.Values)
                            {
                                warningEntry.CleanupTimer.Dispose();
                                entityWarningState.Warnings.Remove(entityId);
                                updatedEntityWarnings.Add(entityWarningState);
                                m_logger.TracePerformance("Removing warning {0} on camera {1} because the camera is being deleted", entityWarningState.WarningType, entityId);
                            }
                        }
                        // The reverse index entry goes last, after every warning type for this
                        // camera has been cleaned.
                        m_activeWarningsByEntity.Remove(entityId);

                        if (updatedEntityWarnings.Count > 0)
                        {
                            m_logger.TraceInformation("Removing camera {0} from {1} warnings because the cam is being deleted", entityId, updatedEntityWarnings.Count);
                            foreach (var updatedEntityWarning in updatedEntityWarnings)
                            {
                                RefreshWarning(updatedEntityWarning); // Camera shouldn't have issue anymore since it has been removed
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Exception in OnEntitiesRemoved");
                }
            });
        }

        /// <summary>
        /// Timer callback, fired on a timer thread once an entry has gone expirationDelay without
        /// being renewed; the work is pushed to the worker thread to keep all state changes there.
        /// </summary>
        private void OnWarningExpiring(object stateObj)
        {
            m_workerThread.Push(delegate
            {
                try
                {
                    var expirationTimerState = (ExpirationTimerState)stateObj;
                    EntityWarningState entityWarningState = expirationTimerState.WarningState;

                    Dictionary<Guid, WarningEntry> warningEntriesByAgent;
                    WarningEntry warningEntry;
                    // The entry may already be gone if RemoveSource or OnEntitiesRemoved ran
                    // before this callback reached the worker.
                    if (!entityWarningState.Warnings.TryGetValue(expirationTimerState.CameraId, out warningEntriesByAgent)
                        || !warningEntriesByAgent.TryGetValue(expirationTimerState.SourceId, out warningEntry))
                    {
                        // Entry has already been removed!
                        return;
                    }

                    m_logger.TraceInformation("Warning {0} expired for camera {1} from agent {2}", entityWarningState.WarningType, expirationTimerState.CameraId, expirationTimerState.SourceId);

                    warningEntry.CleanupTimer.Dispose();

                    // The camera is removed from this warning type only when its last agent entry
                    // is removed.
                    if (warningEntriesByAgent.Remove(expirationTimerState.SourceId) && warningEntriesByAgent.Count == 0)
                    {
                        entityWarningState.Warnings.Remove(expirationTimerState.CameraId);
                    }

                    Dictionary<OmnicastEvent, EntityWarningState> warningsOnEntityById;
                    if (m_activeWarningsByEntity.TryGetValue(expirationTimerState.CameraId, out warningsOnEntityById))
                    {
                        // This camera's reverse index entry for the type is dropped only once the
                        // warning type has no cameras left at all, and the camera's whole index
                        // entry goes once it has no types left.
                        if (entityWarningState.Warnings.Count == 0)
                        {
                            warningsOnEntityById.Remove(entityWarningState.WarningType);
                            if (warningsOnEntityById.Count == 0)
                            {
                                m_activeWarningsByEntity.Remove(expirationTimerState.CameraId);
                            }
                        }
                    }

                    RefreshWarning(entityWarningState); // Health message might need an update now
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Exception in OnWarningExpiring");
                }
            });
        }
        
        /// <summary>
        /// Processes the events from camera that are related to health monitoring
        /// </summary>
        /// <param name="eventType">The event type.</param>
        /// <param name="eventValue">The event value.</param>
        /// <param name="source">The source.</param>
        /// <param name="entity">The entity.</param>
        public void ProcessEvent(OmnicastEvent eventType, int eventValue, Guid source, Guid entity, string xmlData)
        {
            // Only the too-old expired file event is grouped; every other event type is ignored.
            if (eventType == OmnicastEvent.Application_TooOldExpiredFileFound)
            {
                // Eight minutes is the expiry delay: an agent reporting every five minutes keeps
                // the entry alive, and once reports stop it expires eight minutes after the last
                // one.
                AddWarning(eventType, eventValue, source, entity, TimeSpan.FromMinutes(8), xmlData);
            }
        }

        /// <summary>
        /// Removes the source.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        public void RemoveSource(Guid sourceId)
        {
            // Removes every entry reported by this agent across all warning types and cameras,
            // refreshing only the types where it had entries.
            m_workerThread.Push(delegate
            {
                foreach (EntityWarningState entityWarningState in m_activeWarningsByType.Values)
                {
                    bool foundEntriesForAgent = false;

                    foreach (Dictionary<Guid, WarningEntry> warningEntriesByAgent in entityWarningState.Warnings.Values)
                    {
                        WarningEntry warningEntry;
                        // The agent may not have reported this camera, in which case nothing is
                        // removed for it.
                        if (warningEntriesByAgent.TryGetValue(sourceId, out warningEntry))
                        {
                            warningEntry.CleanupTimer.Dispose();
                            warningEntriesByAgent.Remove(sourceId);
                            foundEntriesForAgent = true;
                        }
                    }

                    // Remove empty dictionaries of agents by camera guid
                    entityWarningState.Warnings.RemoveAll(
                        entityWarning => !entityWarning.Value.Any(),
                        entityWarning => entityWarning.Key
                    );

                    // Types where this agent had no entry keep their current message, so no event
                    // is raised for them.
                    if (foundEntriesForAgent)
                    {
                        RefreshWarning(entityWarningState);
                    }
                }
            });
        }

        /// <summary>
        /// Records or renews one warning report on the worker thread and refreshes the message when
        /// something visible changed.
        /// </summary>
        private void AddWarning(OmnicastEvent eventType, int eventValue, Guid source, Guid entity, TimeSpan expirationDelay, string xmlData)
        {
            m_workerThread.Push(delegate
            {
                try
                {
                    // The camera lookup is tried first, then the fusion stream lookup; if both
                    // return Guid.Empty the report is dropped.
                    Guid entityGuid = m_entityProvider.GetCameraGuid(entity);
                    if (entityGuid == Guid.Empty)
                    {
                        entityGuid = m_entityProvider.GetFusionStreamGuid(entity);
                        if (entityGuid == Guid.Empty)
                        {
                            return; // Unknown entity
                        }
                    }

                    EntityWarningState entityWarningState;
                    // The state for a type is created on its first report and reused afterwards,
                    // so all cameras with this warning share one state.
                    if (!m_activeWarningsByType.TryGetValue(eventType, out entityWarningState))
                    {
                        entityWarningState = new EntityWarningState { WarningType = eventType };
                        m_activeWarningsByType[eventType] = entityWarningState;
                    }

                    Dictionary<OmnicastEvent, EntityWarningState> warningsByEntity;
                    if (!m_activeWarningsByEntity.TryGetValue(entityGuid, out warningsByEntity))
                    {
                        // The camera's reverse index map is created lazily and points at the
                        // shared state for this type.
                        m_activeWarningsByEntity[entityGuid] = warningsByEntity = new Dictionary<OmnicastEvent, EntityWarningState>();
                    }
                    warningsByEntity[eventType] = entityWarningState;

                    bool statusChanged = false;

                    Dictionary<Guid, WarningEntry> warningEntriesByAgent;
                    // A missing camera map means the camera has just gained this warning;
                    // otherwise it is a repeat report.
                    if (!entityWarningState.Warnings.TryGetValue(entityGuid, out warningEntriesByAgent))
                    {
                        entityWarningState.Warnings[entityGuid] = warningEntriesByAgent = new Dictionary<Guid, WarningEntry>(FairGuidComparer.Default);
                        m_logger.TraceInformation("Camera {0} now has warning {1} (Reported by agent={2})", entityGuid, eventType, source);
                    }
                    else
                    {
                        m_logger.TracePerformance("Camera {0} still has warning {1} (Reported by agent {2})", entityGuid, eventType, source);
                    }

                    WarningEntry warningEntry;
                    // The first report from an agent for this camera creates the entry and a timer
                    // that is created stopped (both periods infinite); it starts when Change is
                    // called below.
                    if (!warningEntriesByAgent.TryGetValue(source, out warningEntry))
                    {
                        var statusExpirationState = new ExpirationTimerState
                        {
                            CameraId = entityGuid,
                            SourceId = source,
                            WarningState = entityWarningState,
                        };

                        // CreateWarningEntry picks the subclass that can hold retention days for
                        // this event type.
                        warningEntriesByAgent[source] = warningEntry = CreateWarningEntry(eventType);

                        warningEntry.CleanupTimer = new System.Threading.Timer(
                            OnWarningExpiring,
                            statusExpirationState,
                            Timeout.Infinite,
                            Timeout.Infinite
                        );
                        // We're not resetting the expiration timer. The expiration timer is being reset on every status to renew the presence of the warning

                        statusChanged = true;
                    }

                    // log possible change in value
                    statusChanged |= warningEntry.LatestValue != eventValue;

                    // Update
                    warningEntry.LatestValue = eventValue;

                    // Extend "ok" duration of last known error
                    warningEntry.CleanupTimer.Change(expirationDelay, TimeSpan.FromMilliseconds(-1)); 

                    // For specific warning (e.g. Too Old Expired File), parse additionnal specific informations
                    if (eventType == OmnicastEvent.Application_TooOldExpiredFileFound)
                    {
                        // Parse failures are reported through the logger's assert and do not undo
                        // the value and timer updates made above.
                        try
                        {
                            XmlTooOldExpiredFileFoundEvent tooOldExpiredFileFoundEvent = XmlTooOldExpiredFileFoundEvent.Deserialize(xmlData);

                            AgentConfig agentConfig;
                            // Settings are kept per agent, so the latest report from an agent
                            // overwrites the values for all of its cameras.
                            if (!m_ConfigByAgent.TryGetValue(source, out agentConfig))
                            {
                                agentConfig = new AgentConfig();
                                m_ConfigByAgent[source] = agentConfig;
                            }
                            // The cast matches entries created here, because CreateWarningEntry
                            // builds this subclass for the same event type.
                            SuspiciousRetentionWarningEntry suspiciousRetentionWarningEntry = warningEntry as SuspiciousRetentionWarningEntry;

                            // Any change in the agent's hours or the days over retention marks the
                            // status as changed so the details text is rebuilt.
                            statusChanged |= agentConfig.HoursBeforeExcessRetentionAreAccepted != tooOldExpiredFileFoundEvent.HoursBeforeExcessRetentionAreAccepted;
                            statusChanged |= agentConfig.AllowedExcessRetentionHours != tooOldExpiredFileFoundEvent.AllowedExcessRetentionHours;
                            statusChanged |= suspiciousRetentionWarningEntry.daysExceedRetentionBy != tooOldExpiredFileFoundEvent.DaysExceedsRetentionBy;

                            agentConfig.HoursBeforeExcessRetentionAreAccepted = tooOldExpiredFileFoundEvent.HoursBeforeExcessRetentionAreAccepted;
                            agentConfig.AllowedExcessRetentionHours = tooOldExpiredFileFoundEvent.AllowedExcessRetentionHours;
                            suspiciousRetentionWarningEntry.daysExceedRetentionBy = tooOldExpiredFileFoundEvent.DaysExceedsRetentionBy;
                        }
                        catch (Exception ex)
                        {
                            m_logger.Assert(false, ex.Message);
                        }
                    }


                    // Unchanged repeat reports only renew the timer and raise nothing.
                    if (statusChanged)
                    {
                        RefreshWarning(entityWarningState);
                    }
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Exception in AddWarning");
                }
            });
        }

        /// <summary>
        /// Returns the entry type for an event: the retention subclass for too-old expired files,
        /// the base entry for the rest.
        /// </summary>
        private WarningEntry CreateWarningEntry(OmnicastEvent eventType)
        {
            if (eventType == OmnicastEvent.Application_TooOldExpiredFileFound)
            {
                return new SuspiciousRetentionWarningEntry();
            }

            return new WarningEntry();
        }

        /// <summary>
        /// Builds the message and details for one warning type from its current cameras and raises
        /// the change event when either text differs from the last values raised.
        /// </summary>
        private void RefreshWarning(EntityWarningState warningState)
        {
            // The camera list is copied so the event carries a snapshot that later dictionary
            // changes do not alter.
            var cameras = warningState.Warnings.Keys.ToList();
            string newLocalizedMessage = null;
            string newLocalizedErrorDetails = null;

            // With no cameras left, message and details stay null; if earlier values were not
            // null, the event is raised with nulls and an empty list to clear the warning.
            if (cameras.Count > 0)
            {
                // Only the too-old expired file type has a message layout; the message text is a
                // localized string fetched by id.
                if (warningState.WarningType == OmnicastEvent.Application_TooOldExpiredFileFound)
                {
                    newLocalizedMessage = TLanguage.GetString(0x1000054D);

                    StringBuilder sb = new StringBuilder();
                    int i = 0;
                    // The counter i is incremented for every agent in m_ConfigByAgent, including
                    // agents with no entry for this type.
                    foreach (var agentEntry in m_ConfigByAgent)
                    {
                        i++;
                        Guid agent = agentEntry.Key;
                        AgentConfig agentConfig = agentEntry.Value;

                        // The header for an agent is written once, just before its first camera
                        // line, so agents with no entries get no header.
                        bool firstError = true;

                        foreach (KeyValuePair<Guid, Dictionary<Guid, WarningEntry>> cameraWarnings in warningState.Warnings)
                        {
                            WarningEntry warningEntryForAgent;
                            if (cameraWarnings.Value.TryGetValue(agent, out warningEntryForAgent))
                            {
                                if (firstError)
                                {
                                    // The localized header template may contain a literal
                                    // backslash-r-backslash-n sequence, which is turned into a
                                    // real line break before formatting with the agent number,
                                    // agent guid and both hour settings.
                                    sb.AppendLine(string.Format(
                                        TLanguage.GetString(0x1000054E).Replace(@"\r\n", Environment.NewLine),
                                        /*count*/ i,
                                        /*agent*/ agent,
                                        /*HoursAfterWhichError*/ agentConfig.AllowedExcessRetentionHours,
                                        /*HoursBeforeError*/ agentConfig.HoursBeforeExcessRetentionAreAccepted
                                    ));
                                    firstError = false;
                                }

                                // One line per camera reported by this agent, for example "C1 | 3
                                // | 2" for camera C1 with latest value 3 and 2 days over
                                // retention; entries without a days value show "Unknown".
                                sb.AppendFormat("{0} | {1} | {2}",
                                    cameraWarnings.Key,
                                    warningEntryForAgent.LatestValue,
                                    (warningEntryForAgent as SuspiciousRetentionWarningEntry)?.daysExceedRetentionBy.ToString() ?? "Unknown");
                                sb.AppendLine();
                            }
                        }
                        // A blank line follows each agent's block, including agents that wrote no
                        // lines.
                        sb.AppendLine();
                    }

                    newLocalizedErrorDetails = sb.ToString();
                }
                else
                {
                    // Warning types without a layout are flagged through the assert and return
                    // without raising an event.
                    m_logger.Assert(false, "Missing case for OmnicastEvent " + warningState.WarningType);
                    return;
                }
            }


            // Equals on the static object method treats two nulls as equal, so a type that stays
            // empty does not raise the event repeatedly.
            if (!Equals(warningState.LatestLocalizedMessage, newLocalizedMessage) ||
                !Equals(warningState.LatestLocalizedDetails, newLocalizedErrorDetails))
            {
                warningState.LatestLocalizedMessage = newLocalizedMessage;
                warningState.LatestLocalizedDetails = newLocalizedErrorDetails;
                // The stored texts are updated before raising, so a report arriving later compares
                // against what listeners last received.
                CameraWarningsForRoleChanged.Raise(
                    this,
                    new CameraWarningsForRoleChangedEventArgs(
                        warningState.WarningType, newLocalizedMessage, newLocalizedErrorDetails, cameras
                    )
                );
            }
        }


        /// <summary>
        /// Shared state for one warning type, holding the last texts raised and all entries by
        /// camera and then by agent.
        /// </summary>
        private class EntityWarningState
        {
            public string LatestLocalizedDetails;
            public string LatestLocalizedMessage;
            public OmnicastEvent WarningType;
            /// <summary>
            /// Keyed by camera guid; each inner map is keyed by agent guid.
            /// </summary>
            public Dictionary<Guid, Dictionary<Guid, WarningEntry>> Warnings = new Dictionary<Guid, Dictionary<Guid, WarningEntry>>(FairGuidComparer.Default);
        }

        /// <summary>
        /// Passed to the timer so the expiry callback can locate its entry by camera and agent
        /// within the right warning state.
        /// </summary>
        private class ExpirationTimerState
        {
            public Guid CameraId;
            public Guid SourceId;
            public EntityWarningState WarningState;
        }

        /// <summary>
        /// One agent's report for one camera: its expiry timer and the event value it last sent.
        /// </summary>
        private class WarningEntry
        {
            /// <summary>
            /// One-shot timer restarted on each report; disposed whenever the entry is removed.
            /// </summary>
            public Timer CleanupTimer { get; set; }
            public int LatestValue { get; set; }
        }

        /// <summary>
        /// Adds the days over retention reported for too-old expired file warnings, shown in the
        /// details text.
        /// </summary>
        private class SuspiciousRetentionWarningEntry : WarningEntry
        {
            public int daysExceedRetentionBy { get; set; }
        }
        /// <summary>
        /// Retention hours an agent last reported, shared across all of that agent's cameras.
        /// </summary>
        private class AgentConfig
        {
            public int AllowedExcessRetentionHours { get; set; }
            public int HoursBeforeExcessRetentionAreAccepted { get; set; }
        }
    }
}

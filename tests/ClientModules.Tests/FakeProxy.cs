/*
 * Stands in for the directory connection in tests, with one object implementing the proxy and its
 * manager interfaces. The entity, event, request, feature flag, system configuration and login
 * properties return the instance itself, while ReportManager, SecurityManager, FileCacheManager
 * and CurrentUser return null. Tests seed Entities, FeatureFlags, Usage and MaxUsage, and set
 * Reply and Respond to script what actions and requests get back. SendAction records each action
 * before it checks CanSend, then raises RoutableReceived synchronously with any reply. The
 * constructor registers one FakeEntity under a fresh UnitAssistantId, and SetRunning changes an
 * entity's state and raises EntitiesInvalidated for it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.FeatureManagement;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Routables;

namespace ClientModules.Tests
{
    /// <summary>
    /// In-memory directory connection: entities by Guid, actions answered by Reply, requests by Respond.
    /// </summary>
    internal sealed class FakeProxy : FakeEntityBase, IDatastoreProxy, IEntityManager, IEventManager, IRequestManager, IBOSystemConfiguration, ILoginManager, IFeatureFlagManager
    {
        /// <summary>
        /// Property initializers run before this body, so UnitAssistantId already holds a fresh
        /// Guid here. The entity's own EntityGuid is never set and stays Guid.Empty.
        /// </summary>
        public FakeProxy()
        {
            Entities[UnitAssistantId] = new FakeEntity();
        }

        /// <summary>
        /// GetEntity and EntityExist read only this dictionary, so any Guid not added here is
        /// reported missing.
        /// </summary>
        public Dictionary<Guid, IBOEntity> Entities { get; } = new Dictionary<Guid, IBOEntity>();
        /// <summary>
        /// Grows on every SendAction call, including refused ones, so tests can count attempts as
        /// well as sends.
        /// </summary>
        public List<Routable> SentActions { get; } = new List<Routable>();
        /// <summary>
        /// With the default that returns null, SendAction raises no reply event until a test sets
        /// Reply.
        /// </summary>
        public Func<Routable, Routable> Reply { get; set; } = _ => null;
        /// <summary>
        /// Its result is cast to the requested response type, so the default null answer only suits
        /// reference or nullable response types; a non-nullable value type throws on the cast.
        /// </summary>
        public Func<object, object> Respond { get; set; } = _ => null;
        public bool CanSend { get; set; } = true;
        public bool AuditEnabled { get; set; }
        public Guid UnitAssistantId { get; } = Guid.NewGuid();

        public IEntityManager EntityManager => this;
        public IEventManager EventManager => this;
        public IRequestManager RequestManager => this;
        public IReportManager ReportManager => null;
        public IFeatureFlagManager FeatureFlagManager => this;
        /// <summary>
        /// GetFeatureFlagData looks flags up here by key, and a key that is missing gives null.
        /// </summary>
        public Dictionary<string, FeatureFlagData> FeatureFlags { get; } = new Dictionary<string, FeatureFlagData>();
        public IBOSystemConfiguration SystemConfiguration => this;
        public ILoginManager Login => this;
        public bool IsLoggedOn { get; set; } = true;
        public ApplicationType ApplicationType => ApplicationType.SecurityDesk;
        public bool ObfuscateEntityNames => false;
        public ITLicenseInfo License { get; set; }
        /// <summary>
        /// GetLicenseItemUsage and GetLicenseItemMaxUsage read these two dictionaries, and an item
        /// absent from them reports -1.
        /// </summary>
        public Dictionary<LicenseItem, int> Usage { get; } = new Dictionary<LicenseItem, int>();
        public Dictionary<LicenseItem, int> MaxUsage { get; } = new Dictionary<LicenseItem, int>();

        public event EventHandler<RoutableReceivedEventArgs> RoutableReceived;
        public event EventHandler<EntitiesInvalidatedEventArgs> EntitiesInvalidated;
        public event EventHandler<LoggedOnEventArgs> LoggedOn;
        public event EventHandler<LoggingOffEventArgs> LoggingOff;
        public event EventHandler<LoggedOffEventArgs> LoggedOff;
        public event EventHandler<EntityInvalidatedEventArgs> EntityInvalidated;
        public event EventHandler<EntityAddedEventArgs> EntityAdded;
        public event EventHandler<EntityRemovedEventArgs> EntityRemoved;

        /// <summary>
        /// The Guid must map to a FakeEntity: a missing key throws KeyNotFoundException, and
        /// another entity type throws InvalidCastException. The invalidation event carries only
        /// this one Guid.
        /// </summary>
        public void SetRunning(Guid entity, RunningState state)
        {
            ((FakeEntity)Entities[entity]).RunningState = state;
            EntitiesInvalidated?.Invoke(this, new EntitiesInvalidatedEventArgs(new[] { entity }));
        }

        /// <summary>
        /// Every activity type gets the same answer, taken from AuditEnabled.
        /// </summary>
        public bool IsEnabledAuditLog(Guid activityType) => AuditEnabled;
        public int GetLicenseItemUsage(LicenseItem item) => Usage.TryGetValue(item, out var usage) ? usage : -1;
        public int GetLicenseItemMaxUsage(LicenseItem item) => MaxUsage.TryGetValue(item, out var max) ? max : -1;
        public string GetSystemConfigElement(SystemConfigurationType type) => null;
        /// <summary>
        /// Each call returns a new default instance, so no category state carries over between
        /// calls.
        /// </summary>
        public T GetCategory<T>() where T : FeatureFlagCategory, new() => new T();
        public FeatureFlagData GetFeatureFlagData(string flagKey) => FeatureFlags.TryGetValue(flagKey, out var flag) ? flag : null;
        /// <summary>
        /// The as cast yields null when the stored entity does not implement T, which gives the
        /// same result as a missing Guid.
        /// </summary>
        public T GetEntity<T>(Guid entityGuid) where T : class => Entities.TryGetValue(entityGuid, out var entity) ? entity as T : null;
        /// <summary>
        /// The extra arguments are ignored, and both overloads read the dictionary like the plain
        /// lookup.
        /// </summary>
        public T GetEntity<T>(Guid entityGuid, bool query) where T : class => GetEntity<T>(entityGuid);
        public T GetEntity<T>(Guid entityGuid, EntityType type, ValidFlags validFlags) where T : class => GetEntity<T>(entityGuid);
        public bool EntityExist(Guid entityGuid, bool query) => Entities.ContainsKey(entityGuid);
        public IBOUser CurrentUser => null;
        public Task<WFEntityQueryResult> EntityQueryAsync(IEntityQuery query) => Task.FromResult(new WFEntityQueryResult());
        public WFEntityQueryResult ExecuteEntityQuery(IEntityQuery query) => new WFEntityQueryResult();
        /// <summary>
        /// Leaves result, error and row count untouched and reports success.
        /// </summary>
        public bool EntityQuery(IEntityQuery query, ref List<Guid> result, ref SystemError error, ref int extraDataRowCount) => true;
        public void SafeUpdateDS() { }
        public List<Guid> RootPartitions { get; } = new List<Guid>();
        public Guid DefaultNetwork => Guid.Empty;
        public int PasswordExpiryNotificationPeriod => 7;
        public CustomEntityTypeDescriptor GetCustomEntityTypeDescriptor(Guid customEntityType) => CustomEntityTypeDescriptor.Default;
        public CustomActionTypeDescriptor GetCustomActionTypeDescriptor(Guid customActionType) => null;
        /// <summary>
        /// Runs the work on the thread pool, so callers see a truly asynchronous task.
        /// </summary>
        public Task<T> DoWorkItemAsync<T>(Func<T> work) => Task.Run(work);
        public DescriptionHelper BuildDescriptionHelper(List<string> descriptions) => new DescriptionHelper(descriptions);
        /// <summary>
        /// Respond is called synchronously and the destination is ignored.
        /// </summary>
        public Task<TResponse> SendRequestAsync<TResponse>(Guid destination, object request) => Task.FromResult((TResponse)Respond(request));

        /// <summary>
        /// Once the action is recorded, a false CanSend refuses it without consulting Reply.
        /// Otherwise a non-null reply is raised as RoutableReceived before this returns, so
        /// handlers run before the caller's next line.
        /// </summary>
        public bool SendAction(Routable action)
        {
            SentActions.Add(action);
            if (!CanSend)
            {
                return false;
            }

            var reply = Reply(action);
            if (reply != null)
            {
                RoutableReceived?.Invoke(this, new RoutableReceivedEventArgs(reply));
            }

            return true;
        }

        public ISecurityManager SecurityManager => null;
        public Guid CurrentUserGuid => Guid.Empty;
        public Lantedor.Synergis.Common.Interfaces.FileChache.IFileCacheManager FileCacheManager => null;
        public event EventHandler<LogonStatusEventArgs> LogonStatus;
        public Lantedor.Platform.Security.Credentials.ILoginCredential UserCredentials => null;
        public bool PreventDirectoryRedirection { get; set; }
        public Func<Lantedor.Net.Security.UntrustedCertificateValidationInfo, Task<bool>> UntrustedCertificateValidationCallback { get; set; }
        public Func<Lantedor.Platform.Interfaces.Security.MultiFactorChallenge, System.Threading.CancellationToken, Task<Lantedor.Platform.Interfaces.Security.MultiFactorResponse>> MultiFactorChallengeHandler { get; set; }
        public event Func<Lantedor.Synergis.Common.Interfaces.Settings.PasswordComplexitySettings, Task<System.Security.SecureString>> RequestUserChangePasswordCallback;
        public bool EntityQuery(IEntityQuery query) => true;
        /// <summary>
        /// Lookups by logical id always return null.
        /// </summary>
        public T GetEntity<T>(int logicalId, EntityType type, bool forceServerQuery) where T : class => null;
        public Guid MapManagerId => Guid.Empty;
        public string GetSystemConfigElement(SystemConfigurationType type, Guid owner) => null;
        public List<Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.SystemConfigData> GetSystemConfigElements(SystemConfigurationType type) => null;
    }

    /// <summary>
    /// This is the type the constructor registers. LoginPolicy is a plain settable string, and
    /// Devices starts empty.
    /// </summary>
    internal sealed class FakeEntity : FakeEntityBase, IBOUnit
    {
        public string LoginPolicy { get; set; }
        public List<Guid> Devices { get; } = new List<Guid>();
    }

    /// <summary>
    /// An entity with nothing set but its running state.
    /// </summary>
    internal abstract class FakeEntityBase : IBOEntity
    {
        /// <summary>
        /// Running below is true for every state except NotRunning, so this default counts as
        /// running.
        /// </summary>
        public RunningState RunningState { get; set; } = RunningState.Running;
        public Guid EntityGuid { get; set; }
        public EntityType EntityType { get; set; }
        public EntityType Type => EntityType;
        public byte SubType => 0;
        public string Name { get; set; }
        public int LogicalID => 0;
        public bool Running => RunningState != RunningState.NotRunning;
        public bool Deleted => false;
        public bool Shared => false;
        public bool Synchronised => false;
        public bool IsFederated => false;
        public bool HiddenFromUI => false;
        public Guid CustomIcon => Guid.Empty;
        public object DebugDisplay => Name;
        public EntityMaintenance Maintenance { get; } = new EntityMaintenance();
        public List<Guid> Partitions { get; } = new List<Guid>();
        public List<Guid> Parents { get; } = new List<Guid>();
        public List<Guid> HierarchicalParents { get; } = new List<Guid>();
        public List<Guid> HierarchicalChildren { get; } = new List<Guid>();
        public bool HasState(States state) => false;
        /// <summary>
        /// Every privilege check is granted.
        /// </summary>
        public bool LoggedOnUserHasPrivilege(Privilege privilege) => true;
        public bool SupportsMembership => false;
    }
}

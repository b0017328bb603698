// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.ValidFlags; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The parts of an entity's data that are loaded (valid) or that changed.
    /// </summary>
    [Flags]
    public enum ValidFlags : long
    {
        None = 0,
        ActualState = 1L << 0,
        Base = 1L << 1,
        CanAdd = 1L << 2,
        ChildEntities = 1L << 3,
        ChildGuids = 1L << 4,
        Children = 1L << 5,
        Custom = 1L << 6,
        CustomIcon = 1L << 7,
        Data = 1L << 8,
        Deactivated = 1L << 9,
        Deactivating = 1L << 10,
        Default = 1L << 11,
        Deleted = 1L << 12,
        Description = 1L << 13,
        Disabled = 1L << 14,
        Draft = 1L << 15,
        Enabled = 1L << 16,
        EntityBrowserDefault = 1L << 17,
        EntityProperties = 1L << 18,
        EntityType = 1L << 19,
        Extended = 1L << 20,
        Federation = 1L << 21,
        ImmediateChildrenSecurity = 1L << 22,
        Logical = 1L << 23,
        Logo = 1L << 24,
        MaintenanceLastRevision = 1L << 25,
        MemberCount = 1L << 26,
        Name = 1L << 27,
        NameChange = 1L << 28,
        NetworkChildren = 1L << 29,
        NonDeleted = 1L << 30,
        OrderChange = 1L << 31,
        OwnedChildren = 1L << 32,
        OwnedChildrenSecurity = 1L << 33,
        Parent = 1L << 34,
        ParentReference = 1L << 35,
        Parents = 1L << 36,
        Partition = 1L << 37,
        Partitions = 1L << 38,
        RelatedObject = 1L << 39,
        RunningState = 1L << 40,
        SecurityInfo = 1L << 41,
        Standard = 1L << 42,
        StandardBasic = 1L << 43,
        State = 1L << 44,
        User = 1L << 45,
        UserCardholderConfiguration = 1L << 46,
        Valid = 1L << 47,
        VisibilityPartitions = 1L << 48,
        All = -1L
    }
}

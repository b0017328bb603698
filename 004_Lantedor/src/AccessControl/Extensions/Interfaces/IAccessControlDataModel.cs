using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Lantedor.AccessControl.Core.Interfaces;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.Interfaces
{
    /// <summary>
    /// Contract through which a driver reads the platform's access-control configuration and
    /// follows changes to it.
    /// </summary>
    public interface IAccessControlDataModel
    {
        /// <summary>
        /// Raised with change batches; only entity types and flags declared through
        /// DeclareFlagsOfInterest are streamed here.
        /// </summary>
        event Action<EntityUpdatesGroupedBatch> Updates;

        IAccessRule GetAccessRule(Guid idEnt);

        /// <summary>
        /// The parameter is named supervisorId, but the value is passed as the Guid looked up as a
        /// cardholder group.
        /// </summary>
        ICardholderGroup GetCardholderGroup(Guid supervisorId);

        /// <summary>
        /// Send a list of request classified by Entity Type and Valid Flags
        /// 
        /// Note: Anything not in this list will not be streamed when there is a change to the corresponding Entity.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task DeclareFlagsOfInterest(IEnumerable<Tuple<EntityType, ValidFlags>> request);

        /// <summary>
        /// Check if the application is licensed for a given extension license type.
        /// </summary>
        /// <param name="itemType">Application type.</param>
        /// <param name="details">Description of licensed items.</param>
        /// <returns></returns>
        bool IsLicensed(ExtensionLicenseItemType itemType, out ExtensionLicenseItemDetails details);
    }

    /// <summary>
    /// One change notice: which entity changed, of what type, and which ValidFlags of it changed.
    /// </summary>
    public class Update
    {
        public UpdateType Type { get; set; }
        public EntityType EntityType { get; set; }
        public Guid EntityGuid { get; set; }
        public ValidFlags Changed { get; set; }
    }

    /// <summary>
    /// Filled by IsLicensed through its out parameter; Quantity is a count, so it is a long rather
    /// than a flag.
    /// </summary>
    public class ExtensionLicenseItemDetails
    {
        public bool IsLicensed { get; set; }
        public long Quantity { get; set; }
    }

    /// <summary>
    /// SvAppliance and MaxOccupancy are pinned to 1 and 2, and SynergisIX follows implicitly as 3.
    /// Inserting a member before it would shift that value.
    /// </summary>
    public enum ExtensionLicenseItemType
    {
        /// <summary>
        /// Sv Appliance
        /// </summary>
        SvAppliance = 1,

        /// <summary>
        /// Max Occupancy
        /// </summary>
        MaxOccupancy = 2,

        /// <summary>
        /// SynergisIX
        /// </summary>
        SynergisIX,
    }
}

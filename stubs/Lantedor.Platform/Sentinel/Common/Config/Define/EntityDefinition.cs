// Stand-in for the host's Lantedor.Sentinel.Common.Config.Define.EntityDefinition; the host is not shipped.
namespace Lantedor.Sentinel.Common.Config.Define
{
    /// <summary>
    /// How an entity type is shown and queried.
    /// </summary>
    public class EntityDefinition
    {
        public bool IsDisplayed { get; set; } = true;

        public bool IsQueryable { get; set; } = true;

        /// <summary>Resource id of the lower-case plural name of the entity type.</summary>
        public int PluralNameLowerCaseResourceID { get; set; }
    }
}

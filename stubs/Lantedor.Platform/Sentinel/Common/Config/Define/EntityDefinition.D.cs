// Stand-in for the host's Lantedor.Sentinel.Common.Config.Define.EntityDefinition; the host is not shipped.
namespace Lantedor.Sentinel.Common.Config.Define
{
    public partial class EntityDefinition
    {
        /// <summary>Resource id of the lower-case plural name of the entity type.</summary>
        public int PluralNameLowerCaseResourceID { get; set; }
    }
}

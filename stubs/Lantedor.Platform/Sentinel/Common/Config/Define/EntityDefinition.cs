// Stand-in for the host's Lantedor.Sentinel.Common.Config.Define.EntityDefinition; the host is not shipped.
namespace Lantedor.Sentinel.Common.Config.Define
{
    /// <summary>
    /// How an entity type is shown and queried.
    /// </summary>
    public partial class EntityDefinition
    {
        public bool IsDisplayed { get; set; } = true;

        public bool IsQueryable { get; set; } = true;
    }
}

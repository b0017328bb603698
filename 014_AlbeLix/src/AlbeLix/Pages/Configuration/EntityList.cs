/*
 * Pairs an entity Guid, starting as Guid.Empty, with two text fields that start empty.
 */
namespace AlbeLix.Pages.Configuration
{
    public class EntityList
    {
        public System.Guid EntityGuid { get; set; }
        public string EnableEvent { get; set; }
        public string NLlist { get; set; }

        public EntityList()
        {
            EntityGuid = System.Guid.Empty;
            EnableEvent = "";
            NLlist = "";
        }
    }
}

/*
 * Names an update's prerequisite by its name and hash.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class PrerequisiteUpdate
    {
        public string Hash { get; set; }
        public string Name { get; set; }
    }
}

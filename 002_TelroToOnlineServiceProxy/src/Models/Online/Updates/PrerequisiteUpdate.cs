/*
 * An update that must come first, identified by its hash and name.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class PrerequisiteUpdate
    {
        public string Hash { get; set; }
        public string Name { get; set; }
    }
}

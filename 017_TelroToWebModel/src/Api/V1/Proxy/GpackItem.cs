/*
 * A gpack's id, name and download URL, plus a name regex that subclasses can override.
 */
namespace TelroTo.Web.Model.Api.V1.Proxy
{
    public class GpackItem
    {
        public string DownloadUrl { get; set; }

        public virtual string GpackNameRegex { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }
    }
}

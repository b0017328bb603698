/*
 * Keeps a site ID and an IP address as text, both empty by default.
 */
namespace AlbeLix.Pages.Configuration
{
    class Hyperlink
    {
        public string SiteID { get; set; }
        public string IPAddress { get; set; }
        public Hyperlink()
        {
            SiteID = "";
            IPAddress = "";
        }
    }
}

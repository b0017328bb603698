// Stand-in for the host's Lantedor.Platform.Windows.Controls.Logon.PassiveAuthLogonControlConfigSection; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// The configuration of the web sign-in control.
    /// </summary>
    public class PassiveAuthLogonControlConfigSection
    {
        public static PassiveAuthLogonControlConfigSection InitialValues { get; } = new PassiveAuthLogonControlConfigSection();

        /// <summary>
        /// The CSS selector of the user name inputs of the sign-in pages.
        /// </summary>
        public string UsernameQuerySelector { get; set; }

        public bool ShowDownloadedUrls { get; set; }
    }
}

namespace TelroTo.Common.Helpers
{
    public static class VersionHelper
    {
        /// <summary>
        /// The release name as the suffix shown after a version (" - name"), or an empty string
        /// when there is no name.
        /// </summary>
        public static string GetProductReleaseFriendlyName(string releaseName)
        {
            return string.IsNullOrWhiteSpace(releaseName) ? string.Empty : $" - {releaseName.Trim()}";
        }
    }
}

// Stand-in for the base library's Lantedor.IO.GlogFile (the global log file); the maker's base libraries are not shipped.
namespace Lantedor.IO
{
    /// <summary>
    /// The global log file. It keeps extra information, by key, to write with the log; this stand-in writes no log.
    /// </summary>
    public static class GlogFile
    {
        public static void AddExtraInformation(string key, string description, string value, string category)
        {
        }

        public static void ClearExtraInformationByKeyPrefix(string keyPrefix)
        {
        }
    }
}

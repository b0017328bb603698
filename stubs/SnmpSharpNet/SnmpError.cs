// Stand-in for SnmpSharpNet (not served here): the text of the SNMP error-status values an agent returns.
namespace SnmpSharpNet
{
    public static class SnmpError
    {
        private static readonly string[] Messages =
        {
            "No error", "Response too big", "No such name", "Bad value", "Read only", "General error",
            "No access", "Wrong type", "Wrong length", "Wrong encoding", "Wrong value", "No creation",
            "Inconsistent value", "Resource unavailable", "Commit failed", "Undo failed",
            "Authorization error", "Not writable", "Inconsistent name"
        };

        public static string ErrorMessage(int errorCode)
        {
            return errorCode >= 0 && errorCode < Messages.Length ? Messages[errorCode] : "Unknown error " + errorCode;
        }
    }
}

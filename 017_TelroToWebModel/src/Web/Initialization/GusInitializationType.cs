/*
 * How a GUS is initialized: as Master, Slave or Standalone, after None.
 */
namespace TelroTo.Web.Model.Web.Initialization
{
    public enum GusInitializationType
    {
        None,

        Master,

        Slave,

        Standalone
    }
}

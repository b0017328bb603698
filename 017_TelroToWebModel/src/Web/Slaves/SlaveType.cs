/*
 * Kinds of slave, where None is 0, so an unset value reads None.
 */
namespace TelroTo.Web.Model.Web.Slaves
{
    public enum SlaveType
    {
        None,
        Workstation,
        Server
    }
}

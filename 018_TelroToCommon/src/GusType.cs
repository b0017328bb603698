namespace TelroTo.Common
{
    /// <summary>
    /// Role of this update service: main (master) of other machines, enrolled with a main (slave), or on its own.
    /// </summary>
    public enum GusType
    {
        Master,
        Slave,
        Standalone
    }
}

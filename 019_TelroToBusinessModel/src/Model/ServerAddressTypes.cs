namespace TelroTo.Business.Model
{
    /// <summary>
    /// Where a server address comes from: found on the machine, or entered by the user.
    /// </summary>
    public enum ServerAddressTypes
    {
        Public,
        Manual
    }
}

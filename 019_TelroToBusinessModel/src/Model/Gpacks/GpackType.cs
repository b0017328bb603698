namespace TelroTo.Business.Model.Gpacks
{
    /// <summary>
    /// Kind of gpack.
    /// </summary>
    public enum GpackType
    {
        None,
        Patch
    }
}

namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// Any other product; some are hidden from the user interface.
    /// </summary>
    public class GenericProduct : Product
    {
        public bool HiddenFromUI { get; set; }

        public string InstallLocation { get; set; }
    }
}

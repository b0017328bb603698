namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// An update of a product message, by its gpack.
    /// </summary>
    public class ProductUpdate
    {
        public int GpackId { get; set; }
    }
}

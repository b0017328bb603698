namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Online Health Service: LicencePart.cs
    /// </summary>
    public class LicensePart
    {
        public string PartNumber { get; set; }
        public int Quantity { get; set; }
        public string Description { get; set; }
    }
}

// Stand-in for the host's accept reason of Lantedor.LicensePlateManagement.Common.Xml; the host is not shipped.
namespace Lantedor.LicensePlateManagement.Common.Xml
{
    /// <summary>
    /// One accept reason: its label and the attribute value it sets.
    /// </summary>
    public class AcceptReasonXml
    {
        public string Label { get; set; }

        public string AttributeValue { get; set; }

        public int Index { get; set; }
    }
}

using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Products;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Online health service code: License.cs
    /// </summary>
    public class License
    {
        public string Id { get; set; }

    }
}

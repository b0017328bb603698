using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Common.Logging;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiRecruitmentV1Controller : ApiController
    {
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public ApiRecruitmentV1Controller(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ApiRecruitmentV1Controller));
            _webProxy = webProxy;
        }
    }
}

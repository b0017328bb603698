/*
 * Lets this machine talk to one peer: each call turns the Peer property into a base URL with
 * ToString and hands it to a PeerProxy, mapping between business and proxy models where the types
 * differ. Peer must be set before any call except DownloadFileFromPeer, which takes a full URL
 * instead.
 */
using TelroTo.Business.Model;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Helpers;
using TelroTo.OnlineServiceProxy.Proxies;

namespace TelroTo.OnlineServiceProxy
{
    public class PeerService : IPeerService
    {
        #region Properties

        private readonly IMappingHelper _mappingHelper;
        private readonly IPeerProxy _peerProxy;

        public Peer Peer { get; set; }

        #endregion

        #region Constructor

        public PeerService(IRegistryManager registryManager, IMappingHelper mappingHelper, ILogHelperFactory logHelperFactory)
        {
            _mappingHelper = mappingHelper;
            _peerProxy = new PeerProxy(registryManager, logHelperFactory);
        }

        #endregion

        #region Methods

        public void DownloadFileFromPeer(string downloadUrl, string destinationPath)
        {
            _peerProxy.DownloadFileFromPeer(downloadUrl, destinationPath);
        }

        public CurrentDownloadInfo GetCurrentDownloadInfo()
        {
            // Fetches the proxy's CurrentDownloadInfo model and maps it into the type this service
            // returns.
            var currentDownloadInfo = _peerProxy.GetCurrentDownloadInfo(Peer.ToString());
            return _mappingHelper.Map<Models.CurrentDownloadInfo, CurrentDownloadInfo>(currentDownloadInfo);
        }

        public string GetDownloadToken()
        {
            return _peerProxy.GetDownloadToken(Peer.ToString());
        }

        public bool GetHasDiskSpace(string fileUrl)
        {
            return _peerProxy.GetHasDiskSpace(Peer.ToString(), fileUrl);
        }

        public bool GetHasInternetConnection()
        {
            return _peerProxy.GetHasInternetConnection(Peer.ToString());
        }

        public string RequestDownloadGpack(GpackItemAndRegexWrapper item)
        {
            // Maps the business wrapper into the proxy model before it is sent as the PUT body.
            var mappedGpack = _mappingHelper.Map<GpackItemAndRegexWrapper, Models.GpackItemAndRegexWrapper>(item);

            return _peerProxy.RequestDownloadGpack(Peer.ToString(), mappedGpack);
        }

        #endregion
    }
}

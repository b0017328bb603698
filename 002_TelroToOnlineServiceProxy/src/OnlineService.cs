/*
 * Exposes the online service by delegating to one OnlineProxy it creates and owns, built from the
 * registry manager and log helper factory. Only a file size lookup goes through it, and disposing
 * the service disposes that proxy.
 */
using TelroTo.Business.Model;
using TelroTo.Common;
using TelroTo.Common.Configuration;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Proxies;
using TelroTo.OnlineServiceProxy.Models.Updates;
using System;
using TelroTo.OnlineServiceProxy.Models.Products;

namespace TelroTo.OnlineServiceProxy
{
    public class OnlineService : IOnlineService, IDisposable
    {
        private OnlineProxy _onlineProxy;

        public OnlineService(IRegistryManager registryManager, ILogHelperFactory logHelperFactory, Uri proxyBaseAddress = null)
        {
            _onlineProxy = new OnlineProxy(registryManager, logHelperFactory);          
        }

        public void Dispose()
        {
            _onlineProxy.Dispose();
        }

        /// <summary>
        /// Returns the byte size reported for the URL, or throws as OnlineProxy does.
        /// </summary>
        public long GetFileSizeFromUrl(string fileUrl)
        {
            return _onlineProxy.GetFileSizeFromUrl(fileUrl);
        }
    }
}

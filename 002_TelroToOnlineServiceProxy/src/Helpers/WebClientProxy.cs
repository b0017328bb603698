/*
 * Builds on WebClient so that each WebRequest it creates gets a Timeout of 18000000 ms, which is
 * five hours; a null request is returned untouched.
 */
using System;
using System.Net;

namespace TelroTo.OnlineServiceProxy.Helpers
{
    public class WebClientProxy : WebClient
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            var webRequest = base.GetWebRequest(uri);

            if (webRequest != null)
            {
                webRequest.Timeout = 18000000;
            }

            return webRequest;
        }
    }
}

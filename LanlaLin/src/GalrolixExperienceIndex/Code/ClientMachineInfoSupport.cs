using log4net;
using System;
using System.Net;
using System.Reflection;

namespace GalrolixExperienceIndex.Code
{
    internal class ClientMachineInfoSupport
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// WebRequest.Create throws outside the try for a bad URL. Proxy setup failures are logged
        /// and the request is returned anyway.
        /// </summary>
        public static WebRequest CreateWebRequest(string url, string method)
        {
            WebRequest request = WebRequest.Create(url);
            request.Method = method;

            try
            {
                request.Proxy = WebRequest.DefaultWebProxy;
                request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                // The proxy host is looked up only as a side check; the method is set before it,
                // so an exception here leaves the request with the requested method.
                string hostname = request.Proxy.GetProxy(new Uri(url)).DnsSafeHost;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return request;
        }
    }
}

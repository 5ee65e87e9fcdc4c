/*
 * Checks whether the machine is online by sending HEAD requests to a semicolon-separated list of
 * URLs, reporting true once any of them answers 200 OK. Each failure is logged and turned into a
 * non-OK status rather than thrown.
 */
using log4net;
using System;
using System.Linq;
using System.Net;

namespace GalrolixExperienceIndex.Code
{
    public class KCTestInternetConnectionManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(KCTestInternetConnectionManager));

        #region Helper Methods...

        private static HttpStatusCode _getHeaders(string url)
        {
            // Stays at the default value of 0 if the response is not an HttpWebResponse, which the
            // caller treats as not connected.
            HttpStatusCode status = default(HttpStatusCode);

            try
            {
                logger.Debug("Contacting: " + url);
                WebRequest request = ClientMachineInfoSupport.CreateWebRequest(url, "HEAD");

                using (HttpWebResponse httpWebResponse = request.GetResponse() as HttpWebResponse)
                {
                    if (httpWebResponse != null)
                    {
                        status = httpWebResponse.StatusCode;
                        logger.Debug("Contacted! Status code:" + httpWebResponse.StatusCode.ToString());

                        httpWebResponse.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // GetResponse throws for error statuses as well as network failures, so any
                // non-success answer ends up here as BadRequest.
                status = HttpStatusCode.BadRequest;
                logger.Error(ex);
            }

            return status;
        }

        #endregion Helper Methods...

        public static bool IsInternetConnected(string testInternetConnectionURL)
        {
            bool isConnected = false;

            try
            {
                // test internet connection:
                logger.Info("Checking if this system is connected to Internet");
                string[] urlList = testInternetConnectionURL.Split(';');
                // Select is lazy and Any stops at the first OK, so for "a;b" a 200 from a means b
                // is never contacted; a null argument throws in Split and is caught below, giving
                // false.
                isConnected = urlList.Select(_getHeaders).Any(statusCode => statusCode == HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            logger.Info(isConnected ? "This system is connected to internet" : "This system is NOT connected to internet");
            return isConnected;
        }
    }
}

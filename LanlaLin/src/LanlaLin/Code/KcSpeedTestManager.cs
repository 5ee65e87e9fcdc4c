/*
 * Measures internet download and upload speed with the NSpeedTest client and judges the results
 * against minimum values. GetInfoResultSpeedTestInternet first asks ConfigurationCacheManager
 * whether a cached result is still fresh. Otherwise it loads client settings into the static
 * settings field, filters servers by country, probes up to four reachable ones for latency, tests
 * against the fastest and caches the filled result. IsMinimumSpeedTest wraps that call, keeps the
 * result in CurrentInfoResultSpeedTestInternet and reduces it to one pass/fail value. Errors are
 * logged, not thrown.
 */
using log4net;
using NSpeedTest;
using NSpeedTest.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LanlaLin.Code
{
    public class KcSpeedTestManager: IXmlSerializable
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(KcSpeedTestManager));
        public static InfoResultSpeedTestInternet CurrentInfoResultSpeedTestInternet = null;
        public static BackgroundWorker BackgroundWorker { get; set; }
        public static int BackgroundWorkerInitSize { get; set; }

        /// <summary>
        /// All three IXmlSerializable members throw NotImplementedException, so any attempt to
        /// serialize this type through XmlSerializer fails at run time.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            throw new NotImplementedException("Not serializable");
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            throw new NotImplementedException("Not serializable");
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            throw new NotImplementedException("Not serializable");
        }

        private SpeedTestClient client;
        /// <summary>
        /// Static and overwritten on each uncached run; SelectServers reads it, so it must be
        /// loaded before servers are selected.
        /// </summary>
        private static Settings settings;

        public static InfoResultSpeedTestInternet GetInfoResultSpeedTestInternet(string defaultCountry,
            int downloadSpeedMinMbps, 
            int uploadSpeedMinMbps,
            string speedtestConfigUrl,
            string speedtestServerUrl,
            int numberMinutes,
            string forDevNoEncrypt)
        {
            InfoResultSpeedTestInternet infoResultSpeedTestInternet = new InfoResultSpeedTestInternet();

            try
            {
                infoResultSpeedTestInternet.MIN_DOWNLOAD = downloadSpeedMinMbps;
                infoResultSpeedTestInternet.MIN_UPLOAD = uploadSpeedMinMbps;

                // When the cache check reports true, this object is returned at once and no
                // network test runs.
                if (CacheNotObsoleteInfoSpeedTest(infoResultSpeedTestInternet,numberMinutes, forDevNoEncrypt))
                {
                    return infoResultSpeedTestInternet;
                }

                SpeedTestClient client = new SpeedTestClient(speedtestConfigUrl, speedtestServerUrl);

                // Must come before SelectServers, which reads the static settings rather than
                // taking them as an argument.
                settings = client.GetSettings();

                IEnumerable<Server> servers = SelectServers(defaultCountry);

                // An empty country match, or no reachable server, yields null here, which skips
                // both tests.
                Server bestServer = _checkandGetBestServer(servers.ToList(), speedtestConfigUrl, speedtestServerUrl);

                double uploadSpeed = 0;
                double downloadSpeed = 0;

                // With no usable server, nothing beyond the minimums is filled in and nothing is
                // cached.
                if (bestServer != null)
                {
                    // Download and upload are tried separately, so one failure leaves that speed
                    // at 0 while the other is still measured and the result is still cached.
                    try
                    {
                        downloadSpeed = client.TestDownloadSpeed(bestServer, settings.Download.ThreadsPerUrl, 2);
                    }
                    catch (Exception internalException)
                    {
                        logger.Error(internalException);
                    }

                    try
                    {
                        uploadSpeed = client.TestUploadSpeed(bestServer, settings.Upload.ThreadsPerUrl, 2);
                    }
                    catch (Exception internalException)
                    {
                        logger.Error(internalException);
                    }

                    string latency = bestServer.Latency.ToString() + " ms";

                    infoResultSpeedTestInternet.DefaultCountry = defaultCountry;
                    infoResultSpeedTestInternet.IP = settings.Client.Ip;
                    infoResultSpeedTestInternet.ISP = settings.Client.Isp;
                    infoResultSpeedTestInternet.IspRating = Convert.ToString(settings.Client.IspRating, CultureInfo.InvariantCulture);
                    infoResultSpeedTestInternet.Latency = latency;
                    infoResultSpeedTestInternet.Server = bestServer.Name;
                    infoResultSpeedTestInternet.Sponsor = bestServer.Sponsor;
                    infoResultSpeedTestInternet.Country = bestServer.Country;
                    // Raw speeds are divided by 1024 and rounded to two decimals, so 51200 becomes
                    // 50 and 10000 becomes 9.77.
                    infoResultSpeedTestInternet.UploadSpeed = Math.Round(uploadSpeed / 1024, 2);
                    infoResultSpeedTestInternet.DownloadSpeed = Math.Round(downloadSpeed / 1024, 2);
                    // Local time of this measurement, set only on a fresh test.
                    infoResultSpeedTestInternet.TestDateTime = DateTime.Now;

                    SetCacheInfoResultSpeedTestInternet(infoResultSpeedTestInternet, forDevNoEncrypt);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return infoResultSpeedTestInternet;
        }

        private static void SetCacheInfoResultSpeedTestInternet(InfoResultSpeedTestInternet obj, string forDevNoEncrypt)
        {
            ConfigurationCacheManager.SetCacheInfoResultSpeedTestInternet(obj, forDevNoEncrypt);
        }

        public static bool CacheNotObsoleteInfoSpeedTest(InfoResultSpeedTestInternet obj, int numberMinutes, string forDevNoEncrypt)
        {
            bool result = ConfigurationCacheManager.CacheNotObsoleteInfoSpeedTest(obj, numberMinutes, forDevNoEncrypt);
            return result;
        }

        private static Server SelectBestServer(IEnumerable<Server> servers)
        {
            Server server = servers.OrderBy(x => x.Latency).First();
            return server;
        }

        private static Server _checkandGetBestServer(List<Server> serverList, string speedtestConfigUrl, string speedtestServerUrl)
        {
            List<Server> serversOk = new List<Server>();

            foreach (Server s in serverList)
            {
                var url = s.Url;
                bool urlCorrect = !string.IsNullOrEmpty(url) && KCWebAPIManager.ExistOnLineResource( url );
                if (!string.IsNullOrEmpty(url) && !urlCorrect)
                {
                    url = url.Replace(":8080",string.Empty);
                    urlCorrect = !string.IsNullOrEmpty(url) && KCWebAPIManager.ExistOnLineResource( url );
                }
                var url2Correct = s.Url2 != null && KCWebAPIManager.ExistOnLineResource( s.Url2 );
                if (urlCorrect || url2Correct)
                {
                    var settingsServer = new SpeedTestClient(speedtestConfigUrl, speedtestServerUrl);
                    s.Url = urlCorrect ? url : s.Url2;
                    // Latency is measured by a fresh client and stored on the server; it later
                    // becomes the "ms" text in the result.
                    s.Latency = settingsServer.TestServerLatency(s,3);
                    serversOk.Add(s);
                    // Caps probing at four usable servers, so later servers in the list are never
                    // checked.
                    if (serversOk.Count == 4) { break; }
                }
            }

            Server result;

            if (serversOk.Count() > 0)
            {
                result = serversOk.OrderBy(s => s.Latency)
                       .FirstOrDefault();
            }
            else
            {
                logger.Error ("NO SERVER AVAILABLE FOR SPEEDTEST.NET");
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Matches Country by exact, case-sensitive string equality, so "germany" does not select
        /// servers listed as "Germany".
        /// </summary>
        private static IEnumerable<Server> SelectServers(string defaultCountry)
        {

            var result = settings.Servers.Where(s => s.Country.Equals(defaultCountry)).ToList();
            return result;
        }

        public static bool IsMinimumSpeedTest(string defaultCountry, int downloadSpeedMinMbps, int uploadSpeedMinMbps, string speedtestConfigUrl, string speedtestServerUrl, int numberMinutes, string forDevNoEncrypt)
        {
            bool result = false;

            try
            {
                CurrentInfoResultSpeedTestInternet = GetInfoResultSpeedTestInternet(defaultCountry, downloadSpeedMinMbps, uploadSpeedMinMbps,
                    speedtestConfigUrl, speedtestServerUrl,numberMinutes,forDevNoEncrypt);
                // Both flags are evaluated; the check passes only when download and upload each
                // meet their minimum, and any exception leaves it false.
                result = CurrentInfoResultSpeedTestInternet.IsSpeedDownloadOk & CurrentInfoResultSpeedTestInternet.IsSpeedUploadOk;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return result;
        }
    }
}

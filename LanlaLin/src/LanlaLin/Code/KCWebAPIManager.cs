/*
 * Wraps calls to a remote web API: download and upload speed tests, a lookup of an integer value
 * from user credentials, token validation, error-archive upload, and reading switches and versions
 * from an XML info document. Each authenticated call first fetches a key over HTTP, appends the
 * UTC date, MD5-hashes it, and sends it in the KCWEBAPIKEY header with host-name and machine-id
 * headers, so every such call makes two requests. Every request runs synchronously on the calling
 * thread. The info document is cached in one static string that all XML readers share, and a
 * sentinel marks a failed fetch. Most failures are logged and turned into a default return value.
 */
using log4net;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Linq;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Text;

namespace LanlaLin.Code
{
    /// <summary>
    /// Static-only helper; its one piece of mutable state is the cached info document in
    /// _XMLInfoWebApi.
    /// </summary>
    public class KCWebAPIManager
    {
        /// <summary>
        /// Builds the KCWEBAPIKEY value from the fetched key, then "!", then the current UTC date
        /// as yyyy/MM/dd with the invariant culture, hashed by HashCodeManager.GetMd5Hash. For a
        /// key abc the input is abc!, followed by today's UTC date. Because the date is part of the
        /// input, the hash for the same key changes at UTC midnight.
        /// </summary>
        private static string GetKeykcWebApiHashCode(string urlGetKey, string machineName, string machineId)
        {
            string keykcWebApiHashCode = string.Empty;
            // A failed key fetch still yields an input here: "0!" plus the date after an error
            // status, or "!" plus the date after an exception. A header is therefore sent either
            // way.
            string keyRandom = GetKeykcWebApi(urlGetKey, machineName, machineId) + "!" + DateTime.UtcNow.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

            using (MD5 md5Hash = MD5.Create())
            {
                keykcWebApiHashCode = HashCodeManager.GetMd5Hash(md5Hash, keyRandom);
            }
            return keykcWebApiHashCode;
        }

        /// <summary>
        /// Sends a GET carrying the host name and machine id headers and returns the body. It
        /// returns "0" on a non-success status and an empty string if the request throws, after
        /// logging the error.
        /// </summary>
        private static string GetKeykcWebApi(string urlGetKey, string machineName, string machineId)
        {
            string keykcWebApi = string.Empty;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    HttpRequestHeaders httpRequestHeaders = httpClient.DefaultRequestHeaders;

                    httpRequestHeaders.Add("hostNameKC", machineName);
                    httpRequestHeaders.Add("machineIdKC", machineId);

                    // This is a process-wide setting that assigns rather than adds, so later
                    // connections managed by ServicePointManager use TLS 1.2 only. Each method
                    // here sets it again before its request.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    // Blocks on the task, so a network failure surfaces as an exception caught
                    // below.
                    var response = httpClient.GetAsync(urlGetKey).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        logger.Error(string.Format("{0} ({1})", (int)response.StatusCode, response.ReasonPhrase));
                        keykcWebApi = "0";

                        return keykcWebApi;
                    }

                    // A JSON string body arrives quoted, so "abc" with its quotes becomes abc.
                    // Trim only removes quote characters at the two ends.
                    keykcWebApi = response.Content.ReadAsStringAsync().Result.Trim(new Char[] { '\"' });

                    return keykcWebApi;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return keykcWebApi;
        }


        /// <summary>
        /// Adds the three headers that every authenticated call sends. The key lookup inside is its
        /// own HTTP request, made before the caller's request. In the speed tests it runs before
        /// the stopwatch starts, so it is not timed.
        /// </summary>
        private static void AddSecurityHeaders(HttpRequestHeaders httpRequestHeaders, string urlGetKeyWebApi, string machineName, string machineId)
        {
            httpRequestHeaders.Add("hostNameKC", machineName);
            httpRequestHeaders.Add("machineIdKC", machineId);
            httpRequestHeaders.Add("KCWEBAPIKEY", GetKeykcWebApiHashCode(urlGetKeyWebApi, machineName, machineId));
        }

        //Speed Download
        public static double GetDownlodSpeedofGalrolix(string urlGetKeyWebApi, string urlHostGalrolixServiceTestDownload, TimeSpan timeOutSpeedTestGalrolix,
            int preGalrolixSpeedDownloadSize, string machineName, string machineId)
        {
            //kilo
            double speedUnit = 0;
            // Times one GET to the test host, which is asked for preGalrolixSpeedDownloadSize
            // through the size header. Returns megabits per second (1024-based) rounded to two
            // places, or 0 on a non-success status. There is no try/catch, so timeouts and network
            // errors reach the caller.
            Byte[] downloadedBytes = null;

            Stopwatch sw = new Stopwatch();
            sw.Reset();

            double elapsedSeconds = 0;

            using (var httpClient = new HttpClient())
            {
                // The timeout bounds the whole request; exceeding it throws from .Result.
                httpClient.Timeout = timeOutSpeedTestGalrolix;
                httpClient.BaseAddress = new Uri(urlHostGalrolixServiceTestDownload);

                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Add("size", Convert.ToString(preGalrolixSpeedDownloadSize));

                AddSecurityHeaders(httpClient.DefaultRequestHeaders, urlGetKeyWebApi, machineName, machineId);

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                sw.Start();

                // An empty relative URI resolves to the BaseAddress itself.
                var response = httpClient.GetAsync("").Result;

                if (!response.IsSuccessStatusCode)
                {
                    logger.Error(string.Format("{0} ({1})", (int)response.StatusCode, response.ReasonPhrase));

                    return speedUnit;
                }

                // The size counted is the body text re-encoded as ASCII, one byte per character,
                // not the requested size.
                downloadedBytes = Encoding.ASCII.GetBytes(response.Content.ReadAsStringAsync().Result);

                sw.Stop();

                elapsedSeconds = sw.ElapsedMilliseconds / 1000.0;

                // A run measured at 0 ms is floored to 100 ms so the division below never divides
                // by zero.
                if (elapsedSeconds == 0.0d)
                {
                    //set elapsedSeconds to 100 ms
                    elapsedSeconds = 0.1;
                }
            }

            // Example: 1,048,576 bytes in 2 s gives 8,388,608 / 1024 = 8192, then 8192 / 2 = 4096
            // kbit/s, then 4096 / 1024 = 4.00. The multiply and first divide use int arithmetic,
            // so fractional kilobits are dropped before dividing by seconds.
            speedUnit = (downloadedBytes.Length * 8) / 1024 / elapsedSeconds;
            double speedUnitMB = Math.Round(speedUnit / 1024, 2);

            return speedUnitMB;
        }

        //Speed Upload
        public static double GetUploadSpeedOfGalrolix(string urlGetKeyWebApi, string urlHostGalrolixServiceTestUpload, TimeSpan timeOutSpeedTestGalrolix,
            int preGalrolixSpeedUploadSize, string machineName, string machineId)
        {
            //kilo
            double speedUnit = 0;

            // The payload is random bytes of the requested size; a negative size throws here.
            byte[] uploadBytes = new byte[preGalrolixSpeedUploadSize];
            Random random = new Random();

            random.NextBytes(uploadBytes);


            Stopwatch sw = new Stopwatch();
            sw.Reset();

            double elapsedSeconds = 0;

            using (var httpClient = new HttpClient())
            {
                httpClient.Timeout = timeOutSpeedTestGalrolix;
                httpClient.DefaultRequestHeaders.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                AddSecurityHeaders(httpClient.DefaultRequestHeaders, urlGetKeyWebApi, machineName, machineId);

                MultipartFormDataContent multipartContent = new MultipartFormDataContent();

                ByteArrayContent byteArrayContent = new ByteArrayContent(uploadBytes);
                byteArrayContent.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/octet-stream");
                // The data is sent as a single multipart form part named byteArray with an
                // octet-stream content type.
                multipartContent.Add(byteArrayContent, "byteArray");

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // The timed span covers the POST and reading the reply, not building the payload
                // or fetching the key.
                sw.Start();

                var response = httpClient.PostAsync(urlHostGalrolixServiceTestUpload, multipartContent).Result;

                if (!response.IsSuccessStatusCode)
                {
                    logger.Error(string.Format("{0} ({1})", (int)response.StatusCode, response.ReasonPhrase));
                    return speedUnit;
                }

                // The server replies with boolean text. Convert.ToBoolean accepts true or false in
                // any case and throws FormatException for anything else, which is not caught here.
                Boolean streamWithValue = Convert.ToBoolean(response.Content.ReadAsStringAsync().Result);

                sw.Stop();

                // A false reply is reported as speed 0, the same as an HTTP error.
                if (streamWithValue == false)
                    return speedUnit;

                elapsedSeconds = sw.ElapsedMilliseconds / 1000.0;

                if (elapsedSeconds == 0.0d)
                {
                    //set elapsedSeconds to 100 ms
                    elapsedSeconds = 0.1;
                }
            }

            // Same formula as the download test, applied to the bytes sent. For example, 524,288
            // bytes in 0.5 s gives 4096 / 0.5 = 8192 kbit/s, which returns 8.00.
            speedUnit = (uploadBytes.Length * 8) / 1024 / elapsedSeconds;
            double speedUnitMB = Math.Round(speedUnit / 1024, 2);

            return speedUnitMB;
        }

        //Get KEI
        public static int GetKeiValueByCredentials(string countryCode, string office, string username, string machineId, string urlGetKeyWebApi, string urlHostKei, string machineName)
        {
            // Posts the four credential fields form-url-encoded to urlHostKei and returns the
            // server's integer, or -500 on a non-success status. The body must parse as a 16-bit
            // integer (-32768 to 32767), or Convert.ToInt16 throws and the exception reaches the
            // caller.
            int keiValue = -1;

            Stopwatch sw = new Stopwatch();
            sw.Reset();

            double elapsedSeconds = 0;

            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                AddSecurityHeaders(httpClient.DefaultRequestHeaders, urlGetKeyWebApi, machineName, machineId);
                sw.Start();

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


                // These keys become the form field names; machineId is sent both here and in the
                // machineIdKC header.
                var parameters = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "CountryCode", countryCode },
                    { "OfficeName", office },
                    { "UserName", username },
                    { "MachineId", machineId }
                };

                HttpContent content = new FormUrlEncodedContent(parameters);
                HttpResponseMessage response = httpClient.PostAsync(urlHostKei, content).Result;

                if (!response.IsSuccessStatusCode)
                {
                    logger.Error(string.Format("{0} ({1})", (int)response.StatusCode, response.ReasonPhrase));
                    keiValue = -500;

                    return keiValue;
                }

                keiValue = Convert.ToInt16(response.Content.ReadAsStringAsync().Result);

                sw.Stop();
                // Integer division of the milliseconds, so 1999 ms logs as 1 and only whole
                // seconds are recorded.
                elapsedSeconds = sw.ElapsedMilliseconds / 1000;

                logger.Info("GetKeiValueByCredentials elapsedSeconds = " + elapsedSeconds);
            }

            return keiValue;
        }

        //Valid Token
        public static bool? IsValidToken(string otp, string urlGetKeyWebApi, string urlValidToken, string machineName, string machineId)
        {
            // Returns the server's boolean, or null on a non-success status, so callers can tell
            // "invalid" apart from "not answered". Exceptions are not caught here.
            bool? validToken;

            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                AddSecurityHeaders(httpClient.DefaultRequestHeaders, urlGetKeyWebApi, machineName, machineId);

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // urlValidToken is a format string whose {0} receives otp, so .../check/{0} with
                // 123456 becomes .../check/123456. Unpaired braces in the URL make string.Format
                // throw.
                var response = httpClient.GetAsync(string.Format(urlValidToken, otp)).Result;

                if (!response.IsSuccessStatusCode)
                {
                    logger.Error(string.Format("{0} ({1})", (int)response.StatusCode, response.ReasonPhrase));
                    return null;
                }

                validToken = Convert.ToBoolean(response.Content.ReadAsStringAsync().Result);
            }

            return validToken;
        }

        //Set Errors Archive ZIP
        public static bool SendErrorsArchive(string password, byte[] errorsArchive, string fileNameGenereted, string token, string urlGetKeyWebApi, string urlPostErrorsArchive,
            string machineName, string machineId)
        {
            // Posts the archive bytes as a raw octet-stream body, with password, file name and
            // token in request headers. Returns the server's boolean, or false on a non-success
            // status or any exception.
            bool archiveReceived = false;

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Clear();

                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    AddSecurityHeaders(httpClient.DefaultRequestHeaders, urlGetKeyWebApi, machineName, machineId);

                    // Header values are validated when added, so an invalid value throws here and
                    // lands in the catch below.
                    httpClient.DefaultRequestHeaders.Add("PZIP", password);

                    var content = new ByteArrayContent(errorsArchive);
                    content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/octet-stream");

                    httpClient.DefaultRequestHeaders.Add("FileName", fileNameGenereted);
                    httpClient.DefaultRequestHeaders.Add("Token", token);

                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    var response = httpClient.PostAsync(urlPostErrorsArchive, content).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        logger.Error(string.Format("{0} ({1})", (int)response.StatusCode, response.ReasonPhrase));
                        return false;
                    }

                    archiveReceived = Convert.ToBoolean(response.Content.ReadAsStringAsync().Result);

                    if (archiveReceived)
                        logger.Debug("Token Collected");

                    // Returns here whether the reply was true or false, so "Token Not Collected"
                    // is logged only after an exception.
                    return archiveReceived;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            logger.Debug("Token Not Collected");
            return archiveReceived;
        }

        /// <summary>
        /// Reads the KEI element from the cached info document and returns true only when its
        /// upper-cased text is ENABLED. A missing document, the sentinel, malformed XML or a
        /// missing element all leave false; First throws when nothing matches.
        /// </summary>
        public static bool KEISWITCH_STATUS(string urlInfoWebApi)
        {
            //default is false and so the process will not do nothing
            bool kei_switch_status = false;
            string xmlWebApiInfo;
            string kei_status;

            try
            {
                // With one argument this call binds to the one-parameter overload, so it uses the
                // cache and never forces a new request.
                xmlWebApiInfo = GetInfoWebApi(urlInfoWebApi);

                if (!string.IsNullOrEmpty(xmlWebApiInfo) && !xmlWebApiInfo.Equals("WEBAPI_ALREADYCHECKED"))
                {
                    // Descendants searches every depth and compares local names
                    // case-insensitively, so a prefixed or lower-case kei element matches. The
                    // first match in document order is used.
                    kei_status = XDocument.Parse(xmlWebApiInfo).Descendants().First(a => a.Name.LocalName.Equals("KEI", StringComparison.OrdinalIgnoreCase)).Value;
                    kei_switch_status = kei_status.ToUpper().Equals("ENABLED");
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return kei_switch_status;
        }

        /// <summary>
        /// Same pattern as KEISWITCH_STATUS, reading the KLEOSSPEEDTEST element from the cached
        /// document.
        /// </summary>
        public static bool KLEOSSPEEDTESTSWITCH_STATUS(string urlInfoWebApi)
        {
            //default is false and so the process will not do nothing
            bool kleosspeedtest_switch_status = false;
            string xmlWebApiInfo;
            string kleosspeedtest_status;

            try
            {
                xmlWebApiInfo = GetInfoWebApi(urlInfoWebApi);

                if (!string.IsNullOrEmpty(xmlWebApiInfo) && !xmlWebApiInfo.Equals("WEBAPI_ALREADYCHECKED"))
                {
                    kleosspeedtest_status = XDocument.Parse(xmlWebApiInfo).Descendants().First(a => a.Name.LocalName.Equals("KLEOSSPEEDTEST", StringComparison.OrdinalIgnoreCase)).Value;
                    kleosspeedtest_switch_status = kleosspeedtest_status.ToUpper().Equals("ENABLED");
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return kleosspeedtest_switch_status;
        }

        /// <summary>
        /// Returns the text of the first ClientVersion element, or an empty string when the
        /// document or element is unavailable.
        /// </summary>
        public static string WEBAPICLIENTVERSION(string urlInfoWebApi)
        {
            //default is string.Empty and so the process uses this version
            string webapi_clientversion = string.Empty;
            string xmlWebApiInfo;

            try
            {
                xmlWebApiInfo = GetInfoWebApi(urlInfoWebApi);

                if (!string.IsNullOrEmpty(xmlWebApiInfo) && !xmlWebApiInfo.Equals("WEBAPI_ALREADYCHECKED"))
                {
                    webapi_clientversion = XDocument.Parse(xmlWebApiInfo).Descendants().First(a => a.Name.LocalName.Equals("ClientVersion", StringComparison.OrdinalIgnoreCase)).Value;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return webapi_clientversion;
        }

        /// <summary>
        /// Returns the text of the first element named Version at any depth, or an empty string on
        /// any failure.
        /// </summary>
        public static string WEBAPIVERSION(string urlInfoWebApi)
        {
            //default is string.Empty and so the process uses this version
            string webapi_version = string.Empty;
            string xmlWebApiInfo;

            try
            {
                xmlWebApiInfo = GetInfoWebApi(urlInfoWebApi);

                if (!string.IsNullOrEmpty(xmlWebApiInfo) && !xmlWebApiInfo.Equals("WEBAPI_ALREADYCHECKED"))
                {
                    webapi_version = XDocument.Parse(xmlWebApiInfo).Descendants().First(a => a.Name.LocalName.Equals("Version", StringComparison.OrdinalIgnoreCase)).Value;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return webapi_version;
        }

        /// <summary>
        /// The only reader that forces a fresh fetch. It also refreshes the cache the other readers
        /// use afterwards, and returns true only when ServiceState reads UP.
        /// </summary>
        public static bool IsEnabledWebAPIService(string urlInfoWebApi)
        {
            //default is false and so the process will not do nothing
            bool webapi_state = false;
            string xmlWebApiInfo;
            string webapi_state_info;

            try
            {
                xmlWebApiInfo = GetInfoWebApi(urlInfoWebApi, true);

                if (!string.IsNullOrEmpty(xmlWebApiInfo) && !xmlWebApiInfo.Equals("WEBAPI_ALREADYCHECKED"))
                {
                    webapi_state_info = XDocument.Parse(xmlWebApiInfo).Descendants().First(a => a.Name.LocalName.Equals("ServiceState", StringComparison.OrdinalIgnoreCase)).Value;
                    webapi_state = webapi_state_info.ToUpper().Equals("UP");
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return webapi_state;
        }

        /// <summary>
        /// Fetches only when the cache is empty. After a failure the cache holds the non-empty
        /// sentinel, so later calls through this overload return it without retrying until a forced
        /// fetch replaces it.
        /// </summary>
        public static string GetInfoWebApi(string urlInfoWebApi)
        {
            if (string.IsNullOrEmpty(_XMLInfoWebApi))
            {
                try
                {
                    _doCallGetInfoWebAPI(urlInfoWebApi);
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    _XMLInfoWebApi = "WEBAPI_ALREADYCHECKED";
                }
            }

            return _XMLInfoWebApi;
        }

        //Get Info
        public static string GetInfoWebApi(string urlInfoWebApi, bool checkAlwaysToServer = false)
        {
            // When checkAlwaysToServer is true it always requests again and overwrites the cache,
            // which clears an earlier sentinel on success. Unlike the other overload it has no
            // catch of its own.
            if (!checkAlwaysToServer)
            {
                if (string.IsNullOrEmpty(_XMLInfoWebApi))
                {
                    _doCallGetInfoWebAPI(urlInfoWebApi);
                }
            }
            else
            {
                _doCallGetInfoWebAPI(urlInfoWebApi);
            }

            return _XMLInfoWebApi;
        }

        /// <summary>
        /// The only writer of the cache: it stores the body on success and the sentinel on an error
        /// status or exception. An empty body leaves the cache empty, so the next cached call
        /// requests again.
        /// </summary>
        private static void _doCallGetInfoWebAPI(string urlInfoWebApi)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    var response = httpClient.GetAsync(urlInfoWebApi).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        logger.Error(string.Format("{0} ({1})", (int)response.StatusCode, response.ReasonPhrase));
                        _XMLInfoWebApi = "WEBAPI_ALREADYCHECKED";

                        return;
                    }

                    _XMLInfoWebApi = response.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _XMLInfoWebApi = "WEBAPI_ALREADYCHECKED";
            }
        }

        /// <summary>
        /// Sends a HEAD request and returns true only for status 200. HttpWebRequest follows
        /// redirects by default, so a redirect that ends in 200 counts. Non-success statuses arrive
        /// as a WebException.
        /// </summary>
        public static bool ExistOnLineResource(string urlToCheck)
        {
            bool result = false;
            HttpWebResponse webResponse = null;
            HttpWebRequest httpWebRequest;

            try
            {
                logger.DebugFormat("Checking: {0}", urlToCheck);

                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(urlToCheck);
                // HEAD asks for headers only, so the resource body is not downloaded.
                httpWebRequest.Method = "HEAD";

                webResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                result = webResponse.StatusCode == HttpStatusCode.OK;

                logger.Debug("Response Code: " + webResponse.StatusCode);
            }
            catch (Exception ex)
            {
                // GetResponse throws on 404 before webResponse is set, so the response is taken
                // from the exception; the finally closes it.
                webResponse = (ex as WebException)?.Response as HttpWebResponse;
                if (webResponse != null && webResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    logger.Warn(ex);
                }
                else
                {
                    logger.Error(ex);
                }
            }
            finally
            {
                // Closes the response from either the success or the error path.
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }

            return result;
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(KCWebAPIManager));
        /// <summary>
        /// Holds three states: empty (not fetched yet, or an empty body), WEBAPI_ALREADYCHECKED
        /// (the last fetch failed), or the XML text. It is static, so every caller in the process
        /// shares it.
        /// </summary>
        private static string _XMLInfoWebApi = string.Empty; // made a string and not a bool to have more detail of WebAPI state
    }
}

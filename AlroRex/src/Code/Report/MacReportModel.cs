/*
 * Gathers the data for a system report: system, volume, storage, time, process, environment,
 * network and installed-program details, Word and Outlook versions, error and warning summaries,
 * thresholds and app settings. The constructor creates only the two summary lists, so other
 * collections stay null until callers assign them. The helpers read URLROOT and related keys from
 * ConfigurationManager on every call, and the web API property queries the service each time it is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.NetworkInformation;
using PCLAppConfig;
using AlroRex.Code.Report.Checks;
using PCLAppConfig.Infrastructure;
using LanlaLin.Code;

namespace AlroRex.Code.Report
{
    public class MacReportModel
    {
               
        public double ReportTime { get; set; }

        public bool IncludeOfficeAnalysis { get; set; }

        public bool RunAsAdministrator { get; set; }

        public SystemInfoModel SystemInfo { get; set; }

        public List<VolumeInfoModel> VolumeInfo { get; set; }

        public List<StorageDataTypeModel> StorageInfo { get; set; }

        public TimeInfoModel TimeInfo { get; set; }

        public string MicrosoftWordVersion { get; set; }

        public string OutlookVersion { get; set; }

        public Dictionary<string, string> I18nOptions { get; set; }

        public Dictionary<string, string> Processes { get; set; }

        public Dictionary<string, string> EnvironmentVariables { get; set; }

        public NetworkInterface[] NetworkInterfaces { get; set; }

        public List<InstalledProgramInfoModel> InstalledPrograms { get; set; }

        public List<SummaryItemModel> ErrorSummaryItems { get; set; }

        public List<SummaryItemModel> WarningSummaryItems { get; set; }

        public List<InfoUrlGalrolixService> InfoUrlGalrolixServiceList { get; set; }

        public NameValueCollection<Setting> AppSettings { get; set; }

        public ReferenceThresholdsModel Thresholds { get; set; }

        /// <summary>
        /// Set once per instance with the day first, a 24-hour clock and invariant culture, so the
        /// separators stay '/' and ':' whatever the local culture.
        /// </summary>
        public string DateTimeStamp = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

        public string HostNameGalrolix {
            get
            {
                var strURLROOT = ConfigurationManager.AppSettings["URLROOT"];
                var strHostNameGalrolix = string.Empty;
                // Matches only an http or https root with one trailing slash, and group 1 is the
                // host part. A value with a path, or without the trailing slash, leaves the result
                // empty.
                var rgx = new Regex(@"^https?://([^/]+)/$");
                var matches = rgx.Matches(strURLROOT);
                if (matches.Count > 0)
                {
                    strHostNameGalrolix = matches[0].Groups[1].Value;
                }
                return strHostNameGalrolix;
            }
        }

        public string WebApiStatusAndVersion {
            get
            {
                // Both calls reach the service on every read. An empty or null version gives
                // "Unavailable" whatever the status.
                string version = KCWebAPIManager.WEBAPIVERSION(ConfigurationManager.AppSettings["URLINFOSTATUSWAPI"]);
                string status = KCWebAPIManager.IsEnabledWebAPIService(ConfigurationManager.AppSettings["URLINFOSTATUSWAPI"]) ? "UP" : "DOWN";
                return !string.IsNullOrEmpty(version) ? $" Version {version} (Status: {status})" : "Unavailable";
            }
        }

        public MacReportModel()
        {
            ErrorSummaryItems = new List<SummaryItemModel>();
            WarningSummaryItems = new List<SummaryItemModel>();            
        }

        public string FillUrlPlaceHolders(string value)
        {
            string strUrlRoot = ConfigurationManager.AppSettings["URLROOT"];
            string strWebApiApplicationName = ConfigurationManager.AppSettings["WEBAPI_APPLICATIONNAME"];
            // Every occurrence of each placeholder is replaced with its configured value.
            return value
                    .Replace("{URLROOT}", strUrlRoot)
                    .Replace("{WEBAPI_APPLICATIONNAME}", strWebApiApplicationName);
        }

        public string HtmlEncode(string value)
        {
            return WebUtility.HtmlEncode(value);
        }

        public string Shorten(string value)
        {
            // Keeps at most the first 50 characters: a 120-character string is cut to 50, and a
            // 30-character one is returned whole.
            return value.Substring(0, value.Length > 50 ? 50 : value.Length);
        }
    }
}

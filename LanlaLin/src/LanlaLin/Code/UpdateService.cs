/*
 * Decides whether an update is needed: the status URL is filled in from the base URL and
 * application name, the version it returns is parsed, and an update counts as required only when
 * checks are enabled, that version is newer, and the installer exists online.
 */
using System;

namespace LanlaLin.Code
{
    public class UpdateService
    {
        private readonly bool enabled;
        private readonly string baseUrl;
        private readonly string webAppName;
        public UpdateService(bool enabled, string baseUrl, string webAppName)
        {
            this.enabled = enabled;
            this.baseUrl = baseUrl;
            this.webAppName = webAppName;
        }
        public Version GetActualVersionAvailable(string statusInfoApiUrl)
        {
            string finalUrl = statusInfoApiUrl.Replace("{URLROOT}", baseUrl).Replace("{WEBAPI_APPLICATIONNAME}", webAppName);

            Version actualVersionAvailable;
            // An unparsable or empty reply leaves the result null, which is returned unchanged.
            Version.TryParse(KCWebAPIManager.WEBAPICLIENTVERSION(finalUrl), out actualVersionAvailable);
            return actualVersionAvailable;
        }
        public string GetInstallerUrl(string updateUrl, string productName, Version actualVersion)
        {
            // Spaces become underscores after the substitution, so spaces in the product name are
            // changed too. A null version (no version online) leaves {VERSION} empty.
            return updateUrl.Replace("{PRODUCT_NAME}", productName).Replace("{VERSION}", actualVersion?.ToString()).Replace(" ", "_");
        }
        public bool UpdateRequired(Version currentVersionInstalled, Version actualVersionAvailable, string installerUrl)
        {
            // && short-circuits, so the online check runs only when enabled and newer. For
            // example, 1.2 installed and 1.3 available triggers it, while a null available version
            // never counts as newer.
            return this.enabled && (actualVersionAvailable > currentVersionInstalled) && KCWebAPIManager.ExistOnLineResource(installerUrl);
        }
    }
}

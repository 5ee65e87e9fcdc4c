/*
 * Fills two labels: one with the client product name and version, the other with the web API's
 * version and status. The constructor reads the client values from app settings and builds the
 * server text by querying the web API. The Server setter colours that label grey, or red when its
 * text reports the API as unavailable.
 */
using System;
using System.Linq;
using PCLAppConfig;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using LanlaLin.Code;

namespace AlroRex.UI._uc
{
    public partial class UCSystemVersion : ContentView
    {
        private const string _labelServerDown = "unavailable";

        public UCSystemVersion()
        {
            InitializeComponent();

            string ProductName = ConfigurationManager.AppSettings["PRODUCTNAME"];
            string ProductVersion = ConfigurationManager.AppSettings["PRODUCTVERSION"];

            this.Client = string.Join(" ", new string[] { ProductName, ProductVersion });
            this.Server = UIWebAPIVersionLabel();
        }

        string Client { set { this.LbEtClientVersion.Text = value; } }
        string Server
        {
            set
            {
                this.LbEtServerVersion.Text = value;
                this.LbEtServerVersion.TextColor = Xamarin.Forms.Color.LightSlateGray;

                // ToLower makes the match case-insensitive, so both "WebAPI - Unavailable" and
                // "WebAPI Unavailable" turn the label red, while a "DOWN" status with a version
                // stays grey.
                if (this.LbEtServerVersion.Text.ToLower().Contains(_labelServerDown))
                {
                    this.SetViewUnavailableWebApi();
                }

            }
        }

        void SetViewUnavailableWebApi()
        {
            this.LbEtServerVersion.TextColor = Xamarin.Forms.Color.Red;
        }

        string UIWebAPIVersionLabel()
        {
            // Without internet access no request is attempted.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet) return "WebAPI - Unavailable";

            string webApiVersion;

            string urlroot = ConfigurationManager.AppSettings["URLROOT"];
            string serviceapp = ConfigurationManager.AppSettings["WEBAPI_APPLICATIONNAME"];
            string urlcheck = ConfigurationManager.AppSettings["URLINFOSTATUSWAPI"];

            // Fills the check URL template's placeholders from settings.
            urlcheck = urlcheck.Replace("{URLROOT}", urlroot).Replace("{WEBAPI_APPLICATIONNAME}", serviceapp);

            string version = KCWebAPIManager.WEBAPIVERSION(urlcheck);
            string status = KCWebAPIManager.IsEnabledWebAPIService(urlcheck) ? "UP" : "DOWN";

            // An empty version gives "WebAPI Unavailable"; version 2.1 gives "WebAPI  Version 2.1
            // (Status:UP)", with two spaces.
            webApiVersion = "WebAPI " + (string.IsNullOrEmpty(version) ? "Unavailable" : " Version " + version + " (Status:" + status + ")");

            return webApiVersion;
        }
    }
}

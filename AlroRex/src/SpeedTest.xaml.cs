/*
 * Runs two speed checks on a background worker and shows their latest results, colouring each
 * speed by whether it met its minimum. OnAppearing reads the switch status from a web API into
 * KLEOSSPEEDTEST_STATUS and shows whatever results the two managers already hold. CheckButton
 * starts DoWork, which reports progress 0, 50 and 100 as step markers so that ProgressChanged can
 * swap the check button for a spinner and back. When the run completes without cancellation,
 * SetUIResultSpeedTest redraws the page from the managers' static current-result objects, not from
 * the worker's bool array.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using AlroRex.Resources;
using AlroRex.Resources.Localizations;
using LanlaLin.Code;
using log4net;
using PCLAppConfig;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlroRex
{
    public partial class SpeedTest : ContentPage
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SpeedTest));
        /// <summary>
        /// Created once in the constructor and reused for every check, so at most one run can be in
        /// progress at a time.
        /// </summary>
        private readonly BackgroundWorker worker;
        /// <summary>
        /// Set in OnAppearing and read later by DoWork; when false, the second test is skipped and
        /// counted as passed.
        /// </summary>
        private bool KLEOSSPEEDTEST_STATUS { set; get; }

        public SpeedTest()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);

            // The brand image is an embedded resource looked up in the assembly that holds
            // Prerequisites, so the resource ID must match that assembly's resource name.
            var assembly = typeof(Prerequisites).Assembly;
            var brandResourceId = "AlroRex.Resources.Images.brand.png";
            BrandImage.Source = ImageSource.FromResource(brandResourceId, assembly);

            // Progress reporting drives the spinner. Cancellation is not requested from outside;
            // DoWork only sets e.Cancel itself when a check throws.
            worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            worker.ProgressChanged += ProgressChanged;
            worker.DoWork += DoWork;
            worker.RunWorkerCompleted += RunWorkerCompleted;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MinSpeedTestDownloadLabel.Text = AppResources.PRE_SPEEDTESTMINDOWNLOAD;
            MinSpeedTestDownloadLabel.TextColor = Color.Default;
            MinSpeedTestDownloadLabel.TextColor = Color.Black;

            MinSpeedTestUploadLabel.Text = AppResources.PRE_SPEEDTESTMINUPLOAD;
            MinSpeedTestUploadLabel.TextColor = Color.Default;
            MinSpeedTestUploadLabel.TextColor = Color.Black;

            // The info-status URL template has {URLROOT} and {WEBAPI_APPLICATIONNAME}
            // placeholders, which are filled from the two other settings. DoWork builds the same
            // URL again.
            var urlRoot = ConfigurationManager.AppSettings["URLROOT"];
            var webAPIApplicationName = ConfigurationManager.AppSettings["WEBAPI_APPLICATIONNAME"];
            var urlWebAPIInfoStatus = ConfigurationManager.AppSettings["URLINFOSTATUSWAPI"];
            urlWebAPIInfoStatus = urlWebAPIInfoStatus.Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", webAPIApplicationName);
            KLEOSSPEEDTEST_STATUS = KCWebAPIManager.KLEOSSPEEDTESTSWITCH_STATUS(urlWebAPIInfoStatus);

            // Shows results that already exist (for example cached ones) before any check is run
            // on this visit.
            SetUIResultSpeedTest();
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The values are step markers, not real percentages. 0 starts step 1 (internet), 50
            // starts step 2, and any other value, such as 100 after success or failure, ends the
            // run.
            switch (e.ProgressPercentage)
            {
                case 0:
                    CheckButton.IsVisible = false;
                    SpeedTestActivityIndicatorLayout.IsVisible = true;
                    // The format takes the step number and the name of the test being run.
                    SpinnerText.Text = string.Format(Localizations.WindowSpeedTest_CHECKINPROGRESS, 1, Localizations.WindowSpeedTest_Internet);
                    break;
                case 50:
                    SpinnerText.Text = string.Format(Localizations.WindowSpeedTest_CHECKINPROGRESS, 2, Localizations.WindowSpeedTest_Galrolix);
                    break;
                default:
                    CheckButton.IsVisible = true;
                    SpeedTestActivityIndicatorLayout.IsVisible = false;
                    break;
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Both entries start false. An entry stays false when its test is not reached, for
            // example when there is no internet access or the web API service reports itself
            // disabled.
            var result = new bool[2];
            int numberMinutesCacheSpeedTest = int.Parse(AppResources.NUMBERMINUTESCACHESPEEDTEST);
            var forDevNoEncrypt = ConfigurationManager.AppSettings["FORDEV_NOENCRYPT"];

            worker.ReportProgress(0);
            try
            {
                // With no internet access the internet test is skipped, and result[0] stays false.
                if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    var speedtestDefaultCountry = ConfigurationManager.AppSettings["speedtestDefaultCountry"];
                    var speedtestMinimumDownload = int.Parse(AppResources.PRE_SPEEDTESTMINDOWNLOAD);
                    var speedtestMinimumUpload = int.Parse(AppResources.PRE_SPEEDTESTMINUPLOAD);
                    var speedtestConfigUrl = ConfigurationManager.AppSettings["speedtestConfigUrl"];
                    var speedtestServerUrl = ConfigurationManager.AppSettings["speedtestServerUrl"];
                    result[0] = KcSpeedTestManager.IsMinimumSpeedTest(speedtestDefaultCountry, speedtestMinimumDownload, speedtestMinimumUpload, speedtestConfigUrl, speedtestServerUrl, numberMinutesCacheSpeedTest, forDevNoEncrypt);
                }

                worker.ReportProgress(50);

                // The flag was captured in OnAppearing, so a change on the server has no effect
                // until the page appears again.
                if (KLEOSSPEEDTEST_STATUS)
                {
                    var urlRoot = ConfigurationManager.AppSettings["URLROOT"];
                    var webAPIApplicationName = ConfigurationManager.AppSettings["WEBAPI_APPLICATIONNAME"];
                    var urlWebAPIInfoStatus = ConfigurationManager.AppSettings["URLINFOSTATUSWAPI"];
                    urlWebAPIInfoStatus = urlWebAPIInfoStatus.Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", webAPIApplicationName);

                    // If the service is not enabled, result[1] stays false. Only a switched-off
                    // status counts the second test as passed.
                    if (KCWebAPIManager.IsEnabledWebAPIService(urlWebAPIInfoStatus))
                    {
                        var urlWebAPIGetKeyWebAPI = ConfigurationManager.AppSettings["URLGETKEYWEBAPI"];
                        urlWebAPIGetKeyWebAPI = urlWebAPIGetKeyWebAPI.Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", webAPIApplicationName);
                        var urlSpeedTestGalrolixServiceDownload = ConfigurationManager.AppSettings["URLSPEEDTESTKLEOSSERVICEDOWNLOAD"];
                        urlSpeedTestGalrolixServiceDownload = urlSpeedTestGalrolixServiceDownload.Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", webAPIApplicationName);
                        var urlSpeedTestGalrolixServiceUpload = ConfigurationManager.AppSettings["URLSPEEDTESTKLEOSSERVICEUPLOAD"];
                        urlSpeedTestGalrolixServiceUpload = urlSpeedTestGalrolixServiceUpload.Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", webAPIApplicationName);
                        int speedDownloadFileSpeedTestGalrolixInMB = int.Parse(AppResources.PRE_KLEOSSPEEDDOWNLOAD_SIZE);
                        int speedUploadFileSpeedTestGalrolixInMB = int.Parse(AppResources.PRE_KLEOSSPEEDUPLOAD_SIZE);
                        int speedTestGalrolixTimeOutSecond = int.Parse(AppResources.PRE_SPEEDTEST_TIMEOUT);
                        int galrolixMinimumDownload = int.Parse(AppResources.PRE_KLEOSMINDOWNLOAD);
                        int galrolixMinimumUpload = int.Parse(AppResources.PRE_KLEOSMINUPLOAD);
                        // The machine name and a fresh GUID per run are passed through to the
                        // manager along with the other settings.
                        string machineName = System.Environment.MachineName;
                        string idRequest = Guid.NewGuid().ToString();
                        result[1] = KcGalrolixSpeedTestManager.IsMinimumSpeedTest(urlWebAPIGetKeyWebAPI, urlSpeedTestGalrolixServiceDownload, urlSpeedTestGalrolixServiceUpload, speedDownloadFileSpeedTestGalrolixInMB, speedUploadFileSpeedTestGalrolixInMB, speedTestGalrolixTimeOutSecond, galrolixMinimumDownload, galrolixMinimumUpload, numberMinutesCacheSpeedTest, machineName, idRequest, forDevNoEncrypt);
                    }
                }
                else
                {
                    result[1] = true;
                }

                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                logger.Error("Speed test error", ex);
                // Marking the run cancelled makes RunWorkerCompleted skip the UI refresh, so
                // results from before the failure stay on screen.
                e.Cancel = true;
                // The spinner is hidden and the check button restored after a failure too.
                worker.ReportProgress(100);
            }
            // The array is still assigned after a failure, but it is never read in that case
            // because the run is marked cancelled.
            e.Result = result;
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The Cancelled test must come first. Reading Result on a cancelled run throws
            // InvalidOperationException, and the && stops it from being evaluated.
            if ((!e.Cancelled) && (e.Result != null))
            {
                if (e.Result is bool[])
                {
                    // The bool array is only used to check that the run finished. The labels are
                    // refreshed from the managers' current-result objects.
                    SetUIResultSpeedTest();
                }
            }
        }

        private void SetUIResultSpeedTest()
        {
            // Shown again below only by a result that carries a cache date.
            TextBlockTitle2.IsVisible = false;
            var infoInternet = KcSpeedTestManager.CurrentInfoResultSpeedTestInternet;
            if (infoInternet != null)
            {
                // One decimal with invariant culture, so 12.345 shows as "12.3" whatever the
                // device locale is.
                TextBlockSpeedTestDownload.Text = infoInternet.DownloadSpeed.ToString("0.0", CultureInfo.InvariantCulture);
                TextBlockSpeedTestDownload.TextColor = Color.Default;
                // Red marks a speed below its minimum. Unlike the second test, a value of zero
                // gets no special "NA" handling here.
                TextBlockSpeedTestDownload.TextColor = infoInternet.IsSpeedDownloadOk ? Color.Black : Color.Red;

                TextBlockSpeedTestUpload.Text = infoInternet.UploadSpeed.ToString("0.0", CultureInfo.InvariantCulture);
                TextBlockSpeedTestUpload.TextColor = Color.Default;
                TextBlockSpeedTestUpload.TextColor = infoInternet.IsSpeedUploadOk ? Color.Black : Color.Red;
                if (infoInternet.DateTimeCached.HasValue)
                {
                    TextBlockTitle2.IsVisible = true;
                    // The fixed format and invariant culture keep the date text the same on every
                    // locale.
                    string dateTimeCache = infoInternet.DateTimeCached.GetValueOrDefault().ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    TextBlockTitle2.Text = string.Join(" ", Localizations.WindowGalrolixChecker_SpeedTestExecutionDate, dateTimeCache);
                }
            }

            var infokleos = KcGalrolixSpeedTestManager.CurrentInfoResultSpeedTestGalrolix;
            if (infokleos != null)
            {
                string speedDownload = infokleos.DownloadSpeed.ToString("0.0", CultureInfo.InvariantCulture);

                // A speed that rounds to "0.0" (for example 0.04) is treated as not measured and
                // shown as "NA", while 0.06 shows as "0.1".
                TextBlockGalrolixDownload.Text = speedDownload == "0.0" ? "NA" : speedDownload;
                // A "NA" value is drawn black even when the manager flags it as not OK, so red
                // appears only on a measured speed below the minimum.
                if ((!infokleos.IsSpeedDownloadOk) && (speedDownload != "0.0"))
                {
                    TextBlockGalrolixDownload.TextColor = Color.Red;
                }
                else
                {
                    TextBlockGalrolixDownload.TextColor = Color.Default;
                    TextBlockGalrolixDownload.TextColor = Color.Black;
                }

                string speedUpload = infokleos.UploadSpeed.ToString("0.0", CultureInfo.InvariantCulture);

                TextBlockGalrolixTestUpload.Text = speedUpload == "0.0" ? "NA" : speedUpload;
                if ((!infokleos.IsSpeedUploadOk) && (speedUpload != "0.0"))
                {
                    TextBlockGalrolixTestUpload.TextColor = Color.Red;
                }
                else
                {
                    TextBlockGalrolixTestUpload.TextColor = Color.Default;
                    TextBlockGalrolixTestUpload.TextColor = Color.Black;
                }
                // This runs after the internet block, so when both results carry a cache date,
                // this test's date is the one left in TextBlockTitle2.
                if (infokleos.DateTimeCached.HasValue)
                {
                    TextBlockTitle2.IsVisible = true;
                    string dateTimeCache = infokleos.DateTimeCached.GetValueOrDefault().ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    TextBlockTitle2.Text = string.Join(" ", Localizations.WindowGalrolixChecker_SpeedTestExecutionDate, dateTimeCache);
                }
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Pops this page without animation. The system back button was hidden in the
            // constructor, so this handler is the in-page way back.
            await Navigation.PopAsync(false);
        }

        private void CloseApp(object sender, EventArgs e)
        {
            // Ends the whole process at once with exit code 0, skipping normal page navigation.
            System.Environment.Exit(0);
        }

        private void CheckButton_Clicked(object sender, EventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException while a run is still busy. Hiding
            // CheckButton at progress 0 keeps it from being pressed again during a run.
            worker.RunWorkerAsync();
        }
    }
}

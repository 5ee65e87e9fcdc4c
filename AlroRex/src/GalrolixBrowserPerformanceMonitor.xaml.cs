/*
 * Runs two batches of system checks on a BackgroundWorker and shows pass or fail marks for
 * prerequisites and for internet speed. DoWork builds the two requisite lists, gathers each item's
 * system info and returns an object array of two booleans as the worker result. ProgressChanged
 * updates the spinner text for each phase, and RunWorkerCompleted reads that array to set images
 * and colors. The speed mark comes from cached speed test results, not from a new test. The detail
 * buttons pass the current lists to their pages, and CheckAgainButton_Clicked reruns the same
 * worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AlroRex.Code.GalrolixRequisite;
using AlroRex.Code.GalrolixRequisite.macOS;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using AlroRex.Resources.Localizations;
using System.Reflection;
using PCLAppConfig;
using AlroRex.Resources;
using LanlaLin.Code;

namespace AlroRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalrolixBrowserPerformanceMonitor : ContentPage
    {
        /// <summary>
        /// Embedded resource names for the pass and fail marks, resolved against the assembly field
        /// below.
        /// </summary>
        private static readonly string OK_IMAGE_RESOURCE_ID = "AlroRex.Resources.Images.ok.png";
        private static readonly string KO_IMAGE_RESOURCE_ID = "AlroRex.Resources.Images.ko.png";

        private readonly Assembly assembly = typeof(GalrolixBrowserPerformanceMonitor).Assembly;
        /// <summary>
        /// Assigned once in the constructor and reused for every later run.
        /// </summary>
        private readonly BackgroundWorker Worker = null;
        /// <summary>
        /// DoWork replaces both lists on the worker thread, so a detail page opened before a run
        /// ends gets the previous or empty list.
        /// </summary>
        public List<GalrolixRequisiteBase> prerequisiteItems = new List<GalrolixRequisiteBase>();
        public List<GalrolixRequisiteBase> suggestItems = new List<GalrolixRequisiteBase>();

        public GalrolixBrowserPerformanceMonitor()
        {
            InitializeComponent();

            string imageResourceId = "AlroRex.Resources.Images.brand.png";
            BrandImage.Source = ImageSource.FromResource(imageResourceId, assembly);

            // Progress reporting must be enabled because DoWork calls ReportProgress, which throws
            // InvalidOperationException otherwise.
            Worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            Worker.DoWork += DoWork;
            Worker.ProgressChanged += ProgressChanged;
            Worker.RunWorkerCompleted += RunWorkerCompleted;
            // The checks start while the page is still being built.
            Worker.RunWorkerAsync();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Slot 0 holds the prerequisites verdict and slot 1 the suggestions verdict.
            var verdicts = new object[2];

            // The progress value is a phase index, not a percentage: ProgressChanged uses it to
            // pick a label from a two-item array.
            Worker.ReportProgress(0);
            prerequisiteItems = new List<GalrolixRequisiteBase>
            {
                new GalrolixPrerequisiteOperatingSystem(),
                new GalrolixPrerequisiteBrowser(),
                new GalrolixPrerequisiteMicrosoftOffice(),
                new GalrolixPrerequisiteScreenResolution(),
                new GalrolixPrerequisiteRamStatus(),
                new GalrolixPrerequisiteVolumeDisk(),
                new GalrolixPrerequisiteDotNetCore()
            };
            // Every item gathers its info before any IsRespected call. TrueForAll returns true for
            // an empty list and stops at the first false.
            prerequisiteItems.ForEach(x => x.GetSystemInfo());
            verdicts[0] = prerequisiteItems.TrueForAll(x => x.IsRespected());

            Worker.ReportProgress(1);
            suggestItems = new List<GalrolixRequisiteBase>
            {
                new GalrolixSuggestionVolumeDisk(),
                new GalrolixSuggestionOperatingSystemUpdate(),
                new GalrolixSuggestionConnectivity(),
                new GalrolixSuggestionRamStatus(),
                new GalrolixSuggestionMicrosoftOffice(),
                new GalrolixSuggestionSystemUptime()
            };
            suggestItems.ForEach(x => x.GetSystemInfo());
            verdicts[1] = suggestItems.TrueForAll(x => x.IsRespected());

            e.Result = verdicts;
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Index 0 gives the arguments 1, 2 and the prerequisites label. Index 1 gives 2, 2 and
            // the improvements label. Any other value would throw IndexOutOfRangeException.
            var currentPhase = string.Format(Localizations.WindowGalrolixPerformanceMonitor_CHECKINPROGRESS,
                                       e.ProgressPercentage + 1, 2, new[] { Localizations.WindowGalrolixPerformanceMonitor_PREREQUISITES, Localizations.WindowGalrolixPerformanceMonitor_IMPROVEMENTS }[e.ProgressPercentage]);
            SpinnerText.Text = currentPhase;
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On cancellation or when a check threw, the exception grid is shown and the spinner
            // stays visible beneath the result area. Result is only read after a clean run.
            if (e.Cancelled || e.Error != null)
            {
                Grid4Exception.IsVisible = true;
            }

            if (!e.Cancelled && e.Error == null && e.Result != null)
            {
                // An "as" cast yields null for any other result type, and the page is then left
                // unchanged.
                var verdicts = e.Result as object[];
                if (verdicts != null)
                {
                    Grid4Spinner.IsVisible = false;
                    Grid4Result.IsVisible = true;

                    // The result holds a boxed bool, so Convert.ToBoolean unboxes it.
                    bool prerequisitesRespected = Convert.ToBoolean(verdicts[0]);
                    var imageResourceId = OK_IMAGE_RESOURCE_ID;
                    if (!prerequisitesRespected)
                    {
                        LabelPrerequisites.TextColor = Color.Red;
                        imageResourceId = KO_IMAGE_RESOURCE_ID;
                    }
                    ImagePrerequisitesCheckResult.Source = ImageSource.FromResource(imageResourceId, assembly);

                    // The no-internet notice depends only on current network access, not on the
                    // cached speed results.
                    this.TxtLBSpeedTestNoInternet.IsVisible = !(Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet);

                    // Null means no valid cache, so the speed image and label keep their current
                    // state.
                    bool? isConnectingOk = GetInfoResultCacheSpeedTest();
                    if (isConnectingOk == true)
                    {
                        ImageInternetSpeedCheckResult.Source = ImageSource.FromResource(OK_IMAGE_RESOURCE_ID, assembly);
                    }
                    else if (isConnectingOk == false)
                    {
                        LabelInternetSpeed.TextColor = Color.Red;
                        ImageInternetSpeedCheckResult.Source = ImageSource.FromResource(KO_IMAGE_RESOURCE_ID, assembly);
                    }
                }
            }
        }

        private void CloseApp(object sender, EventArgs e)
        {
            // Ends the whole process with exit code 0 instead of just closing the page.
            System.Environment.Exit(0);
        }

        private async void PrerequisitesDetailsButton_Clicked(object sender, EventArgs e)
        {
            // Hands over the list reference held at click time, which a later rerun replaces.
            await Navigation.PushAsync(new Prerequisites(prerequisiteItems), false);
        }

        private async void InternetSpeedDetailsButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SpeedTest(), false);
        }

        private async void ImprovementsDetailsButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Suggestions(suggestItems), false);
        }

        private void CheckAgainButton_Clicked(object sender, EventArgs e)
        {
            Grid4Result.IsVisible = false;
            Grid4Spinner.IsVisible = true;
            // RunWorkerAsync throws InvalidOperationException if the previous run is still busy.
            Worker.RunWorkerAsync();
        }

        private bool? GetInfoResultCacheSpeedTest()
        {
            bool? result = null;

            string forDevNoEncrypt = ConfigurationManager.AppSettings["FORDEV_NOENCRYPT"];
            // If the resource text isn't an integer, TryParse leaves the cache window at 0
            // minutes.
            int.TryParse(AlroRex.Resources.AppResources.NUMBERMINUTESCACHESPEEDTEST, out int numberMinutesCacheSpeedTest);
            // Filled in by the cache manager call, which reports whether the stored result is
            // still within the cache window.
            InfoResultSpeedTestInternet resultTestInternet = new InfoResultSpeedTestInternet();
            bool isInfoSpeedTestInternetValid = KcSpeedTestManager.CacheNotObsoleteInfoSpeedTest(resultTestInternet, numberMinutesCacheSpeedTest, forDevNoEncrypt);
            if (isInfoSpeedTestInternetValid)
            {
                // Thresholds are set after loading and before the IsSpeed*Ok checks read them.
                // int.Parse throws if the resource text isn't an integer.
                resultTestInternet.MIN_DOWNLOAD = int.Parse(AlroRex.Resources.AppResources.PRE_SPEEDTESTMINDOWNLOAD);
                resultTestInternet.MIN_UPLOAD = int.Parse(AlroRex.Resources.AppResources.PRE_SPEEDTESTMINUPLOAD);
                result = resultTestInternet.IsSpeedDownloadOk && resultTestInternet.IsSpeedUploadOk;
            }
            // Only the cached results that are not obsolete count. When both are valid, the Galrolix
            // result overrides the Internet one. When neither is valid, null is returned and the
            // speed row shows no mark.
            InfoResultSpeedTest resultTestGalrolix = new InfoResultSpeedTest("");
            bool isInfoSpeedTestGalrolixValid = KcGalrolixSpeedTestManager.CacheNotObsoleteInfoSpeedTestGalrolix(resultTestGalrolix, numberMinutesCacheSpeedTest, forDevNoEncrypt);
            if (isInfoSpeedTestGalrolixValid)
            {
                // Uses its own threshold resources, separate from the internet test ones.
                resultTestGalrolix.MIN_DOWNLOAD = int.Parse(AlroRex.Resources.AppResources.PRE_KLEOSMINDOWNLOAD);
                resultTestGalrolix.MIN_UPLOAD = int.Parse(AlroRex.Resources.AppResources.PRE_KLEOSMINUPLOAD);
                result = resultTestGalrolix.IsSpeedDownloadOk && resultTestGalrolix.IsSpeedUploadOk;
            }
            return result;
        }
    }
}

/*
 * Offers an update, downloads the installer from the given URL into a temporary file, shows
 * download progress, then launches the installer and ends the app. A click derives the file name
 * from the URL and either runs an existing file or starts an asynchronous download, whose
 * completion handler runs the file or shows the error layout. The click handler sets downloadPath,
 * and the download, completion and launch steps all rely on it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using LanlaLin.Code;
using log4net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlroRex.Resources.Localizations;

namespace AlroRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KCAutoUpdate : ContentPage
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(KCAutoUpdate));

        /// <summary>
        /// One client per page, with its events wired once in the constructor.
        /// </summary>
        readonly WebClient webClient = new WebClient();
        string downloadPath;
        readonly string installerUrl;

        public KCAutoUpdate(string title, string installerUrl)
        {
            InitializeComponent();

            // The brand image is an embedded resource read from the assembly that contains
            // GalrolixBrowserPerformanceMonitor.
            var assembly = typeof(GalrolixBrowserPerformanceMonitor).Assembly;

            string BrandResource = "AlroRex.Resources.Images.brand.png";

            BrandImage.Source = ImageSource.FromResource(BrandResource, assembly);

            Title.Text = title;
            this.installerUrl = installerUrl;

            webClient.DownloadProgressChanged += DownloadProgressChanged;
            webClient.DownloadFileCompleted += DownloadFileCompleted;
        }

        #region Handle Button

        void UpdateButton_Clicked(object sender, EventArgs e)
        {
            var fileName = installerUrl.Split('/').Last();
            downloadPath = Path.Combine(ProgramPath.GetTempPath(), fileName);

            // A file already present under that name is reused as is, with no check of its
            // content.
            if (!File.Exists(downloadPath))
            {
                DownloadInstaller();
            }
            else
            {
                RunInstaller();
            }
        }
        #endregion

        void DownloadInstaller()
        {
            // Sets the process-wide protocol to TLS 1.2 before the request starts.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            logger.Info(" - DOWNLOADING: " + installerUrl + " to " + downloadPath);
            webClient.DownloadFileAsync(new Uri(installerUrl), downloadPath);

            // The download runs in the background, so the layouts swap as soon as it starts.
            CheckerUpdateInfoLayout.IsVisible = false;
            CheckerUpdateDownloadingProgessLayout.IsVisible = true;
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            SpinnerTextBottomDownloadingPercentage.Text = $"{e.ProgressPercentage}%";
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            logger.Debug(" - SUPPORT - DOWNLOADFILECOMPLETED: " + downloadPath);
            if (e.Error == null)
            {
                RunInstaller();
            }
            else
            {
                logger.Error($"Unable to download {downloadPath}", e.Error);

                CheckerUpdateDownloadingProgessLayout.IsVisible = false;
                CheckerUpdateDownloadingErrorLayout.IsVisible = true;
            }
        }

        void RunInstaller()
        {
            logger.Debug($"Executing: {downloadPath}");
            // The path is quoted so that spaces survive. The app then exits with code 0 right
            // after the launch request, without waiting for the installer.
            System.Diagnostics.Process.Start("open", $"\"{downloadPath}\"");
            Environment.Exit(0);
        }
    }
}

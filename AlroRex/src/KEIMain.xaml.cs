/*
 * Shows the start page and, on request, fetches or reuses a localized support disk image, opens it
 * with the system "open" command, then exits. SupportButton_Clicked sets the shared local path
 * first. Then it either launches the image directly or starts an asynchronous download. The
 * download's completion handler reads that same path to rename the temporary file and launch it.
 * On failure it shows an error layout instead.
 */
using System;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Linq;

using Xamarin.Forms;

using LanlaLin.Code;

namespace AlroRex
{
    public partial class KEIMain : ContentPage
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(KEIAdv));
        /// <summary>
        /// Set on each support click before any download begins. Both download event handlers and
        /// the launcher depend on it.
        /// </summary>
        private string LocalPathFullFileNameTVQs;
        private static readonly String BASE_URL = PCLAppConfig.ConfigurationManager.AppSettings["URLROOT"];
        /// <summary>
        /// Language codes with a localized image. Any other culture falls back to "en".
        /// </summary>
        private readonly string[] CountryTeamViewer = new[] { "it", "sv", "es", "pl", "cs", "fr", "nl", "de", "en" };
        /// <summary>
        /// One client for the page's lifetime. Its progress and completion handlers are attached
        /// once, in the constructor.
        /// </summary>
        private readonly WebClient WebClient = new WebClient();

        public KEIMain()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);

            Assembly assembly = typeof(GalrolixBrowserPerformanceMonitor).GetTypeInfo().Assembly;
            string ImagePath = "AlroRex.Resources.Images.brand.png";
            BrandImage.Source = ImageSource.FromResource(ImagePath, assembly);

            WebClient.DownloadProgressChanged += DownloadProgressChanged;
            WebClient.DownloadFileCompleted += DownloadFileCompleted;
        }

        private void CloseApp(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }

        private void SupportButton_Clicked(object sender, EventArgs e)
        {
            String nameFileQS = GetFileNameQuickSupport();
            // The file name depends on the current culture, so a culture change between clicks can
            // point at a different file.
            LocalPathFullFileNameTVQs = Path.Combine(ProgramPath.TVDir, nameFileQS);

            if (File.Exists(LocalPathFullFileNameTVQs))
            {
                RunTeamViewerQuickSupport();
            }
            else
            {
                DownloadTeamViewerSetup();
            }
        }

        private void DownloadTeamViewerSetup()
        {
            string sDomain = PCLAppConfig.ConfigurationManager.AppSettings["URL_DOWNLOAD_QUICKSUPPORT_BLOB"];
            String nameFileQS = GetFileNameQuickSupport();
            var downloaderUrl = sDomain + "/" + nameFileQS;

            // Sets the process-wide default to TLS 1.2 before the request is made.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            logger.Debug(" - DOWNLOADING: " + downloaderUrl + " to " + LocalPathFullFileNameTVQs + ".Download");
            // The download goes to a ".Download" name, so an interrupted transfer never leaves a
            // file at the final path that a later click would treat as present and launch.
            WebClient.DownloadFileAsync(new Uri(downloaderUrl), LocalPathFullFileNameTVQs + ".Download");
            MainGrid.IsVisible = false;
            TeamViewerDownloadingProgressInfoGrid.IsVisible = true;

        }

        async private void CheckButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new KEIAdv(), false);
        }

        private string GetFileNameQuickSupport()
        {
            string nameFileQS = "TeamViewerQS_{0}.dmg";
            // For example, culture "fr-FR" gives "fr" and "TeamViewerQS_fr.dmg". Culture "ja-JP"
            // gives "ja", which is not listed, so the result is "TeamViewerQS_en.dmg".
            string language = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower();
            if (!CountryTeamViewer.Contains(language))
                language = "en";
            nameFileQS = String.Format(nameFileQS, language);
            return nameFileQS;
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            MessageWaitingExecutingTVPercentage.Text = string.Format("{0}%", e.ProgressPercentage);
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            logger.Debug(" - SUPPORT - DOWNLOADFILECOMPLETED: " + LocalPathFullFileNameTVQs);
            if (e.Error == null)
            {
                // The move happens only if the temporary file exists. RunTeamViewerQuickSupport is
                // called either way.
                if (File.Exists(LocalPathFullFileNameTVQs + ".Download"))
                {
                    File.Move(LocalPathFullFileNameTVQs + ".Download", LocalPathFullFileNameTVQs);
                }
                RunTeamViewerQuickSupport();
            }
            else
            {
                logger.Error("Unable to download " + LocalPathFullFileNameTVQs, e.Error);
                // Removing the partial file means a later attempt starts from a clean download.
                if (File.Exists(LocalPathFullFileNameTVQs + ".Download"))
                {
                    File.Delete(LocalPathFullFileNameTVQs + ".Download");
                }
                MainGrid.IsVisible = false;
                TeamViewerDownloadingProgressInfoGrid.IsVisible = false;
                TeamViewerDownloadingErrorLayout.IsVisible = true;
            }
        }

        private void RunTeamViewerQuickSupport()
        {
            logger.Debug("Executing: " + LocalPathFullFileNameTVQs);
            // The path is quoted so spaces survive. The app terminates right after handing the
            // image off.
            Process.Start("open", $"\"{LocalPathFullFileNameTVQs}\"");
            Environment.Exit(0);
        }

    }
}

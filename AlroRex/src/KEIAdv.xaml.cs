/*
 * Builds a diagnostic log archive in the background as soon as the page opens, then uploads it
 * once the user enters a token that the web API accepts. The constructor starts ReportWorker right
 * away. DoWork either reuses a recent zip from the archive directory or creates an HTML report and
 * a new zip, storing the zip's path in _fileNameGenerated. When that worker finishes, the progress
 * grid is swapped for the token form. CollectButton_Clicked starts UploadWorker with the token.
 * DoWorkUpload reads the file named by _fileNameGenerated, so it depends on the report run having
 * set it, and RunUploadWorkerCompleted turns its result into what the page shows.
 */
using AlroRex.Code.Report;
using AlroRex.Resources;
using AlroRex.Resources.Localizations;
using LanlaLin.Code;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using PCLAppConfig;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlroRex
{
	public partial class KEIAdv : ContentPage
	{
		static readonly ILog logger = LogManager.GetLogger(typeof(KEIAdv));

		/// <summary>
		/// Length cap used by GetMachineName; for example, a 20-character device name keeps only
		/// its first 15 characters.
		/// </summary>
		static readonly int COMPUTER_NAME_MAX_LENGTH = 15;

		/// <summary>
		/// Path of the archive to upload. DoWork sets it on the report worker and DoWorkUpload
		/// reads it later, so it always names the zip from the latest report run.
		/// </summary>
		string _fileNameGenerated = string.Empty;

		readonly BackgroundWorker ReportWorker = null;
		readonly BackgroundWorker UploadWorker = null;

		public KEIAdv()
		{
			InitializeComponent();

			NavigationPage.SetHasBackButton(this, false);

			Assembly assembly = typeof(GalrolixBrowserPerformanceMonitor).Assembly;
			string resourceID = "AlroRex.Resources.Images.brand.png";
			this.BrandImage.Source = ImageSource.FromResource(resourceID, assembly);

			this.ReportWorker = new BackgroundWorker()
			{
				WorkerReportsProgress = true,
				WorkerSupportsCancellation = true
			};
			this.ReportWorker.DoWork += new DoWorkEventHandler(this.DoWork);
			this.ReportWorker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
			this.ReportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
			// Report generation starts while the page is being built, before the user can type a
			// token.
			this.ReportWorker.RunWorkerAsync();

			// This worker is started only from CollectButton_Clicked, which passes the token as
			// its argument.
			this.UploadWorker = new BackgroundWorker()
			{
				WorkerReportsProgress = false,
				WorkerSupportsCancellation = true
			};
			this.UploadWorker.DoWork += new DoWorkEventHandler(this.DoWorkUpload);
			this.UploadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunUploadWorkerCompleted);
		}
		void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				this._fileNameGenerated = string.Empty;
				// The cached archive is looked for only when the FORDEV_NOCACHEZIP key is absent.
				// Any value for the key, even an empty one, disables reuse, because only null is
				// checked.
				if (ConfigurationManager.AppSettings["FORDEV_NOCACHEZIP"] == null)
				{
					int minutes;
					// If the resource text is not a number, TryParse leaves minutes at 0.
					int.TryParse(AppResources.NUMBERMINUTESARCHIVELIVE, out minutes);
					// When a recent zip is found, its path arrives through the out parameter and
					// the method returns early, so no new report or archive is built.
					if (KCZIPDataArchive.ExistRecentZipErrorLogs(out _fileNameGenerated, minutes, ProgramPath.ArchiveDir))
					{
						e.Result = true;
						this.ReportWorker.ReportProgress(100);
						return;
					}
				}

				ReportService srvReport = new ReportService();
				srvReport.CreateHtml();

				// Encryption is skipped whenever the FORDEV_NOENCRYPT key exists, whatever its
				// value.
				bool skipEncryption = (ConfigurationManager.AppSettings["FORDEV_NOENCRYPT"] != null);
				string zipPassword = AppResources.SYS_ZIPPASSWORD;
				string machineName = GetMachineName();

				DataArchiveConfig dataArchiveConfig = new DataArchiveConfig()
				{
					MachineInfo = machineName,
					AppDataPath = ".",
					ArchiveDir = ProgramPath.ArchiveDir,
					SkipEncryption = skipEncryption,
					ZipPassword = zipPassword,
					GalrolixSetupPath = ".",
					OffCatLogDir = ProgramPath.OffCatLogDir,
					LogDir = ProgramPath.LogDir,
					WinSatPathFile = ProgramPath.WinSatPathFile(),
					LogFileName = KEIAdv.GetLogFileName(),
					TempPath = ProgramPath.GetTempPath(),
					AppCrashIncluded = true
				};
				GalrolixAssistantInfoMac galrolixAssistantInfo = new GalrolixAssistantInfoMac();

				e.Result = KCZIPDataArchive.CreateZipErrorLogs(out _fileNameGenerated, dataArchiveConfig, galrolixAssistantInfo);
				logger.InfoFormat("Archive created: {0}", _fileNameGenerated);
			}
			catch (Exception ex)
			{
				logger.Error(ex);
				// Setting Cancel marks the run as cancelled. RunWorkerCompleted still switches to
				// the token form.
				e.Cancel = true;
			}
		}

		void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ProgressInfoGrid.IsVisible = false;
			FormSendDataGrid.IsVisible = true;
			TokenEntry.Focus();
		}

		void DoWorkUpload(object sender, DoWorkEventArgs e)
		{
			try
			{
				string machineName = GetMachineName();
				string hardwareId = ReportService.GetHardwareUuid();
				// Convert.ToString turns a null argument into an empty string.
				string token = Convert.ToString(e.Argument);

				string urlRoot = ConfigurationManager.AppSettings["URLROOT"];
				string applicationName = ConfigurationManager.AppSettings["WEBAPI_APPLICATIONNAME"];

				// Each URL template from the settings has its {URLROOT} and
				// {WEBAPI_APPLICATIONNAME} placeholders filled in the same way.
				string urlGetKey = ConfigurationManager.AppSettings["URLGETKEYWEBAPI"].Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", applicationName);
				string urlValidToken = ConfigurationManager.AppSettings["URLVALIDTOKEN"].Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", applicationName);
				string urlPostErrorArchive = ConfigurationManager.AppSettings["URLPOSTERRORSARCHIVE"].Replace("{URLROOT}", urlRoot).Replace("{WEBAPI_APPLICATIONNAME}", applicationName);

				bool? isTokenValid = KCWebAPIManager.IsValidToken(token, urlGetKey, urlValidToken, machineName, hardwareId);

				// A null result means the validation outcome is unknown. In that case no Result is
				// set, and RunUploadWorkerCompleted shows that the logs could not be collected.
				if (isTokenValid == true)
				{
					logger.Info("Token is Valid");

					// The whole archive is read into memory before it is sent.
					byte[] archive = System.IO.File.ReadAllBytes(_fileNameGenerated);
					bool isSendTaskCreated = false;

					string fileName = System.IO.Path.GetFileName(this._fileNameGenerated);
					isSendTaskCreated = KCWebAPIManager.SendErrorsArchive(AppResources.SYS_ZIPPASSWORD, archive, fileName, e.Argument.ToString(), urlGetKey, urlPostErrorArchive, machineName, hardwareId);

					// The pair is [token valid, sent]. For example, {true, false} means the token
					// was accepted but sending failed.
					e.Result = new bool[] { true, isSendTaskCreated };
				}
				else if (isTokenValid != null)
				{
					logger.Info("Token is Not Valid");
					e.Result = new bool[] { false, false };
				}
			}
			catch (Exception ex)
			{
				// After an exception no Result is set, so the completion handler shows the
				// unable-to-collect message.
				logger.Error(ex);
			}
		}

		void RunUploadWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Result is only a bool[] when validation returned a definite answer. Exceptions and
			// null validations show that the logs could not be collected.
			if (e.Result is bool[] bResults)
			{
				if (!bResults[0])
				{
					logger.Info("Inserted Token is not Valid");
					InvalidTokenLabel.Text = Localizations.InvalidToken;
					InvalidTokenLabel.IsVisible = true;
					CollectButton.IsVisible = true;
					UploadingIndicator.IsVisible = false;
				}
				else if (!bResults[1])
				{
					// The token was valid but sending failed.
					logger.Error("Unable to Collect Archive");
					ShowUnableToCollect();
				}
				else if (bResults[0] && bResults[1])
				{
					logger.Info("Archive Collected");
					// Both flags are true here, so the token form is replaced by the upload
					// layout.
					FormSendDataGrid.IsVisible = false;
					UploadLayout.IsVisible = true;
				}
			}
			else
			{
				ShowUnableToCollect();
			}
		}

		/// <summary>
		/// Shows in red that the logs could not be collected and offers Collect again.
		/// </summary>
		void ShowUnableToCollect()
		{
			InvalidTokenLabel.Text = Localizations.UnableToCollectGalrolixLogs;
			InvalidTokenLabel.IsVisible = true;
			CollectButton.IsVisible = true;
			UploadingIndicator.IsVisible = false;
		}

		void CloseApp(object sender, EventArgs e)
		{
			// Ends the whole process with exit code 0.
			Environment.Exit(0);
		}

		void TokenEntry_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			// Collect is enabled only at exactly five characters; "AB12" disables it and "AB123"
			// enables it.
			this.CollectButton.IsEnabled = e.NewTextValue.Length == 5;
		}

		void CollectButton_Clicked(object sender, EventArgs e)
		{
			// RunWorkerAsync throws while the worker is busy. Hiding the button right after
			// starting it keeps a second click from starting it again.
			this.UploadWorker.RunWorkerAsync(this.TokenEntry.Text);
			this.CollectButton.IsVisible = false;
			this.UploadingIndicator.IsVisible = true;
		}

		private static string GetLogFileName()
		{
			string logfile = string.Empty;
			try
			{
				// Takes the first FileAppender on the log4net root logger. If there is none, or if
				// anything throws (such as the cast to Hierarchy), an empty name is returned.
				FileAppender fa = ((Hierarchy)LogManager.GetRepository()).Root.Appenders.OfType<FileAppender>().FirstOrDefault();
				logfile = fa != null ? fa.File : string.Empty;
			}
			catch (Exception ex)
			{
				logger.Error(ex);
			}
			return logfile;
		}

		private static string GetMachineName()
		{
			// Removes em dashes, then turns each run of whitespace into one hyphen. For example,
			// "My  Mac Book" becomes "My-Mac-Book" before the 15-character cut.
			string machineName = DeviceInfo.Name.Replace("—", string.Empty);
			machineName = Regex.Replace(machineName, @"\s+", "-");
			if (machineName.Length > COMPUTER_NAME_MAX_LENGTH)
			{
				machineName = machineName.Substring(0, COMPUTER_NAME_MAX_LENGTH);
			}
			return machineName;
		}
	}
}

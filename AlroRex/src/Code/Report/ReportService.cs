/*
 * Gathers facts about this Mac into one MacReportModel, from .NET APIs, Xamarin.Essentials and
 * shell commands run through CommandExecutor, then hands it to RazorTemplateEngine after deleting
 * the previous report. Once the model's fields are filled, the prerequisite and suggestion checks
 * add their failures to the error and warning summaries, and every configured service URL is
 * probed. A stopwatch records how long all of this took.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using AlroRex.Code.GalrolixRequisite;
using AlroRex.Code.GalrolixRequisite.macOS;
using AlroRex.Code.Report.Checks;
using AlroRex.Resources;
using LanlaLin.Code;
using log4net;
using PCLAppConfig;

namespace AlroRex.Code.Report
{
    /// <summary>
    /// Builds the HTML report of this Mac in the log folder, so that the archive takes it.
    /// </summary>
    public class ReportService
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ReportService));

        /// <summary>
        /// Read on every write, so the log folder is created again after an archive removed it.
        /// </summary>
        public static string REPORT_FULL_PATH => Path.Combine(ProgramPath.LogDir, "KEIReport.html");

        /// <summary>
        /// Deleting a missing file raises no error, so the first run works too. The engine is only
        /// constructed with the new model, and nothing more is called on it here.
        /// </summary>
        public void CreateHtml()
        {
            File.Delete(REPORT_FULL_PATH);
            new RazorTemplateEngine(CreateModel());
        }

        /// <summary>
        /// The IOPlatformUUID line of ioreg reads: "IOPlatformUUID" = "XXXXXXXX-...".
        /// </summary>
        public static string GetHardwareUuid()
        {
            // Keeps only the first line of the device's properties that mentions the quoted key,
            // or null if no line does.
            string line = CommandExecutor.Run("ioreg", "-rd1 -c IOPlatformExpertDevice").FirstOrDefault(l => l.Contains("\"IOPlatformUUID\""));
            // Splitting on quotes numbers the pieces. For the line   "IOPlatformUUID" = "ABC-123"
            // the pieces are the indent, IOPlatformUUID, " = ", ABC-123 and an empty tail, so
            // index 3 is the value. A missing line gives an empty string.
            return line == null ? string.Empty : line.Split('"')[3];
        }

        private MacReportModel CreateModel()
        {
            // The stopwatch starts before anything is gathered and is read only after the URL
            // probes. ReportTime therefore covers the commands, checks and probes alike, in
            // seconds.
            var watch = Stopwatch.StartNew();
            // Office analysis is included when either the Word bundle or the Outlook bundle
            // exists. Both times are written day first with a 24-hour clock in the invariant
            // culture.
            var model = new MacReportModel
            {
                IncludeOfficeAnalysis = Directory.Exists("/Applications/Microsoft Word.app") || Directory.Exists("/Applications/Microsoft Outlook.app"),
                RunAsAdministrator = Environment.UserName == "root",
                SystemInfo = GetSystemInfo(),
                VolumeInfo = GetVolumeInfo(),
                StorageInfo = DriveInfo.GetDrives().Select(d => new StorageDataTypeModel { Name = d.Name, DriveType = d.DriveType.ToString(), DriveFormat = d.DriveFormat }).ToList(),
                TimeInfo = new TimeInfoModel
                {
                    LocalTime = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                    UtcTime = DateTime.UtcNow.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                    TimeZone = TimeZoneInfo.Local.DisplayName
                },
                MicrosoftWordVersion = ReadBundleVersion("/Applications/Microsoft Word.app"),
                OutlookVersion = ReadBundleVersion("/Applications/Microsoft Outlook.app"),
                I18nOptions = new Dictionary<string, string>
                {
                    { "Culture", CultureInfo.CurrentCulture.Name },
                    { "UICulture", CultureInfo.CurrentUICulture.Name },
                    { "DecimalSeparator", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator },
                    { "DateFormat", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern },
                    { "TimeZone", TimeZoneInfo.Local.Id }
                },
                Processes = Process.GetProcesses().ToDictionary(p => p.Id.ToString(CultureInfo.InvariantCulture), p => p.ProcessName),
                EnvironmentVariables = Environment.GetEnvironmentVariables().Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (string)e.Value),
                NetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces(),
                InstalledPrograms = GetInstalledPrograms(),
                InfoUrlGalrolixServiceList = new List<InfoUrlGalrolixService>(),
                AppSettings = ConfigurationManager.AppSettings,
                Thresholds = new ReferenceThresholdsModel()
            };

            // Failed prerequisites become error items and failed suggestions become warnings, in
            // the order the checks are listed here.
            AddFailedChecks(model.ErrorSummaryItems, new GalrolixRequisiteBase[]
            {
                new GalrolixPrerequisiteOperatingSystem(), new GalrolixPrerequisiteBrowser(), new GalrolixPrerequisiteMicrosoftOffice(),
                new GalrolixPrerequisiteScreenResolution(), new GalrolixPrerequisiteRamStatus(), new GalrolixPrerequisiteVolumeDisk(),
                new GalrolixPrerequisiteDotNetCore()
            });
            AddFailedChecks(model.WarningSummaryItems, new GalrolixRequisiteBase[]
            {
                new GalrolixSuggestionVolumeDisk(), new GalrolixSuggestionOperatingSystemUpdate(), new GalrolixSuggestionConnectivity(),
                new GalrolixSuggestionRamStatus(), new GalrolixSuggestionMicrosoftOffice(), new GalrolixSuggestionSystemUptime()
            });

            // The resource holds the service URLs separated by '|'. Each URL is completed by the
            // model's FillUrlPlaceHolders and probed one after another, and it is listed with its
            // result whether or not it answered.
            foreach (string url in AppResources.URLGalrolixServices.Split('|'))
            {
                string fullUrl = model.FillUrlPlaceHolders(url);
                model.InfoUrlGalrolixServiceList.Add(new InfoUrlGalrolixService { Url = fullUrl, IsReachable = KCWebAPIManager.ExistOnLineResource(fullUrl) });
            }

            model.ReportTime = watch.Elapsed.TotalSeconds;
            return model;
        }

        /// <summary>
        /// GetSystemInfo is called on each check before IsRespected is asked. Only a check that is
        /// not respected adds an item, which carries its Name and its ValueToDisplay.
        /// </summary>
        private static void AddFailedChecks(List<SummaryItemModel> summary, GalrolixRequisiteBase[] checks)
        {
            foreach (var check in checks)
            {
                check.GetSystemInfo();
                if (!check.IsRespected())
                    summary.Add(new SummaryItemModel { Name = check.Name, Message = check.ValueToDisplay });
            }
        }

        private static SystemInfoModel GetSystemInfo()
        {
            // sysctl prints the memory size in bytes. If it prints nothing or something that is
            // not a number, TryParse leaves 0. The division below is integral, so 17179869184
            // bytes give 16.
            long.TryParse(CommandExecutor.Run("sysctl", "-n hw.memsize").FirstOrDefault(), out long memoryBytes);
            // The resolution is the main display's Width and Height joined as WIDTHxHEIGHT.
            // LastReboot is the first line of last -1 reboot, or null when that command prints
            // nothing.
            var display = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
            return new SystemInfoModel
            {
                ComputerName = Xamarin.Essentials.DeviceInfo.Name,
                UserName = Environment.UserName,
                OperatingSystem = string.Join(" ", Xamarin.Essentials.DeviceInfo.Platform, Xamarin.Essentials.DeviceInfo.Version),
                HardwareUuid = GetHardwareUuid(),
                ProcessorCount = Environment.ProcessorCount,
                TotalMemoryGb = memoryBytes / 1024 / 1024 / 1024,
                ScreenResolution = $"{display.Width}x{display.Height}",
                LastReboot = CommandExecutor.Run("last", "-1 reboot").FirstOrDefault()
            };
        }

        /// <summary>
        /// One model per line of <c>df -g</c> after its header: filesystem, size, used, available,
        /// capacity, ..., mount point.
        /// </summary>
        private static List<VolumeInfoModel> GetVolumeInfo()
        {
            // Only the volume holding / is asked for, in GiB. For the row /dev/disk1s1 465 200 250
            // 45% ... / the result is name /dev/disk1s1, total 465, free 250 and mount point /.
            return CommandExecutor.Run("df", "-g /").Skip(1)
                .Select(line => Regex.Split(line, "\\s+"))
                .Select(columns => new VolumeInfoModel
                {
                    Name = columns[0],
                    MountPoint = columns[columns.Length - 1],
                    TotalSizeGb = double.Parse(columns[1], CultureInfo.InvariantCulture),
                    FreeSpaceGb = double.Parse(columns[3], CultureInfo.InvariantCulture)
                }).ToList();
        }

        private static List<InstalledProgramInfoModel> GetInstalledPrograms()
        {
            if (!Directory.Exists("/Applications"))
                return new List<InstalledProgramInfoModel>();

            // Only bundles directly inside /Applications are listed. Each entry gets its name
            // without .app, its version and its folder creation date as dd/MM/yyyy.
            return Directory.GetDirectories("/Applications", "*.app")
                .Select(app => new InstalledProgramInfoModel(Path.GetFileNameWithoutExtension(app), ReadBundleVersion(app),
                    Directory.GetCreationTime(app).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)))
                .ToList();
        }

        private static string ReadBundleVersion(string appBundle)
        {
            // The Info.plist path is quoted because bundle names such as Microsoft Word.app
            // contain spaces. The first output line is taken as the version, and "-" is returned
            // when the command yields no line.
            string[] output = CommandExecutor.Run("defaults", $"read \"{Path.Combine(appBundle, "Contents", "Info.plist")}\" CFBundleShortVersionString");
            return output.Length > 0 ? output[0] : "-";
        }
    }
}

/*
 * Tests the monitor page flow and each macOS prerequisite and suggestion check on its own.
 * Installed apps are faked by writing minimal Info.plist bundles into /Applications. System
 * commands are faked by shell scripts in a per-test folder placed first on PATH. Each check is
 * built new and run with GetSystemInfo before its result is read. Dispose restores PATH and
 * removes the script folder and any bundle folders that were created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AlroRex;
using AlroRex.Code.GalrolixRequisite;
using AlroRex.Code.GalrolixRequisite.macOS;
using LanlaLin.Code;
using Xamarin.Forms;
using Xunit;

namespace Galrolix.Tests
{
    public class MonitorTests : IDisposable
    {
        /// <summary>
        /// Bundle folders this test made in /Applications. Dispose deletes only those that still
        /// exist.
        /// </summary>
        readonly List<string> created = new List<string>();
        readonly string commands = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrolix-commands-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly string path;

        public MonitorTests()
        {
            Fixture.Reset();
            // Saved here so Dispose can restore it after Command has put the script folder first.
            path = Environment.GetEnvironmentVariable("PATH");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(commands, true);
            foreach (string folder in created.Where(Directory.Exists))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void MonitorChecksThenShowsPrerequisitesSuggestionsAndChecksAgain()
        {
            // Stored before the app starts, so the monitor's speed check reads these cached
            // values.
            ConfigurationCacheManager.SetCacheInfoResultSpeedTestInternet(new InfoResultSpeedTestInternet { DownloadSpeed = 1, UploadSpeed = 1 }, "true");
            App app = Fixture.Start(true);
            Page monitor = Fixture.Current(app);
            // The speed row's image is the last thing the completed check sets.
            Fixture.WaitUntil(() => monitor.FindByName<Image>("ImageInternetSpeedCheckResult").Source != null);
            // This machine is no macOS 10.14, and the cached speeds are under the minimums.
            Assert.Equal(Color.Red, monitor.FindByName<Label>("LabelPrerequisites").TextColor);
            Assert.Equal(Color.Red, monitor.FindByName<Label>("LabelInternetSpeed").TextColor);

            Fixture.Click(monitor, "PrerequisitesDetailsButton");
            var prerequisites = Assert.IsType<Prerequisites>(Fixture.Current(app));
            prerequisites.SendAppearing();
            // Rows above 0 skip the header, leaving the 21 value cells of the prerequisites grid.
            Label[] cells = prerequisites.FindByName<Grid>("MainGrid").Children.OfType<Label>().Where(l => Grid.GetRow(l) > 0).ToArray();
            Assert.Equal(21, cells.Length);
            // Row 1, column 2 holds the operating system result, which is red on a machine that is
            // not macOS 10.14.
            Label operatingSystem = cells.Single(l => Grid.GetRow(l) == 1 && Grid.GetColumn(l) == 2);
            Assert.Equal(Color.Red, operatingSystem.TextColor);
            Fixture.Click(prerequisites, "BackButton");
            Fixture.WaitUntil(() => Fixture.Current(app) == monitor);

            Fixture.Click(monitor, "ImprovementsDetailsButton");
            var suggestions = Assert.IsType<Suggestions>(Fixture.Current(app));
            Label[] advice = suggestions.FindByName<Grid>("MainGrid").Children.OfType<Label>().ToArray();
            Assert.Contains(advice, l => l.Text == "1 - Keep your Mac updated with the latest patch.");
            Fixture.Click(suggestions, "BackButton");

            Fixture.Click(monitor, "CheckAgainButton");
            // The spinner is visible as soon as the button is clicked, before the new result grid
            // appears.
            Assert.True(monitor.FindByName<Grid>("Grid4Spinner").IsVisible);
            Fixture.WaitUntil(() => monitor.FindByName<Grid>("Grid4Result").IsVisible);
        }

        [Fact]
        public void CheckThatFailsShowsTheInterruption()
        {
            // A fake sysctl with empty output makes the check fail, so the monitor shows its
            // exception grid.
            Command("sysctl", "");
            Page monitor = Fixture.Current(Fixture.Start(true));
            Fixture.WaitUntil(() => monitor.FindByName<Grid>("Grid4Exception").IsVisible);
        }

        void Bundle(string app, string version)
        {
            // Writing into /Applications needs write access there.
            string folder = Path.Combine("/Applications", app + ".app");
            created.Add(folder);
            Directory.CreateDirectory(Path.Combine(folder, "Contents"));
            // Only CFBundleShortVersionString is written, and this is the version the checks
            // compare.
            File.WriteAllText(Path.Combine(folder, "Contents", "Info.plist"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>CFBundleShortVersionString</key><string>" + version + "</string></dict></plist>");
        }

        void Command(string name, string output)
        {
            string file = Path.Combine(commands, name);
            // The quoted heredoc marker prints the output literally with no shell expansion. The
            // script ignores any arguments it is given.
            File.WriteAllText(file, "#!/bin/sh\ncat <<'OUT'\n" + output + "\nOUT\n");
            System.Diagnostics.Process.Start("chmod", "+x " + file).WaitForExit();
            // Putting the folder first on PATH makes the fake hide the real command of the same
            // name.
            Environment.SetEnvironmentVariable("PATH", commands + Path.PathSeparator + path);
        }

        static T Checked<T>(T check) where T : GalrolixRequisiteBase
        {
            // Results are read only after GetSystemInfo has gathered the data.
            check.GetSystemInfo();
            return check;
        }

        [Fact]
        public void OfficeNeedsWordAndOutlookAtTheirVersions()
        {
            // With neither app installed, the check fails and shows "-".
            Assert.False(Checked(new GalrolixPrerequisiteMicrosoftOffice()).IsRespected());
            Assert.Equal("-", Checked(new GalrolixPrerequisiteMicrosoftOffice()).ValueToDisplay);

            Bundle("Microsoft Word", "16.40");
            Bundle("Microsoft Outlook", "15.41");
            // Word 16.40 with Outlook 15.41 fails the prerequisite but is shown as Office
            // 2016/2019, and the suggestion is met.
            Assert.False(Checked(new GalrolixPrerequisiteMicrosoftOffice()).IsRespected());
            Assert.Equal("Office 2016/2019", Checked(new GalrolixPrerequisiteMicrosoftOffice()).ValueToDisplay);
            Assert.True(Checked(new GalrolixSuggestionMicrosoftOffice()).IsRespected());

            // Rewriting the Outlook bundle at 16.40 meets the prerequisite.
            Bundle("Microsoft Outlook", "16.40");
            Assert.True(Checked(new GalrolixPrerequisiteMicrosoftOffice()).IsRespected());
        }

        [Fact]
        public void MissingWordIsAdvised()
        {
            Bundle("Microsoft Outlook", "16.40");
            var suggestion = Checked(new GalrolixSuggestionMicrosoftOffice());
            // Outlook alone does not meet the suggestion, and its text names the missing Word.
            Assert.False(suggestion.IsRespected());
            Assert.StartsWith("Microsoft Word was not found", suggestion.ValueToDisplay);
        }

        [Fact]
        public void BrowserIsMetByOneInstalledBrowserAtItsVersion()
        {
            var none = Checked(new GalrolixPrerequisiteBrowser());
            Assert.False(none.IsRespected());
            Assert.Equal("-", none.ValueToDisplay);

            Bundle("Google Chrome", "79.0.3945.130");
            // Chrome 79.0.3945.130 alone does not meet the browser prerequisite.
            Assert.False(Checked(new GalrolixPrerequisiteBrowser()).IsRespected());

            Bundle("Safari", "13.1");
            var browser = Checked(new GalrolixPrerequisiteBrowser());
            Assert.True(browser.IsRespected());
            // With Safari 13.1 added, the check passes. Each browser is listed on its own line,
            // Chrome first.
            Assert.Equal("Google Chrome 79.0.3945.130\nSafari 13.1", browser.ValueToDisplay);
        }

        [Fact]
        public void CommandOutputDecidesMemoryDiskUptimeAndDotNet()
        {
            Command("sysctl", "2147483648");
            // 2147483648 bytes are shown as 2 GB, which meets neither the memory prerequisite nor
            // the memory suggestion.
            Assert.Equal("2 GB", Checked(new GalrolixPrerequisiteRamStatus()).ValueToDisplay);
            Assert.False(Checked(new GalrolixPrerequisiteRamStatus()).IsRespected());
            Assert.False(Checked(new GalrolixSuggestionRamStatus()).IsRespected());
            Command("sysctl", "1");
            Assert.True(Checked(new GalrolixSuggestionRamStatus()).IsRespected());

            Command("df", "Filesystem 1M-blocks Used Available Capacity Mounted on\n/dev/disk1 100000 90000 10000 90% /");
            // 10000 megabyte blocks available is too little for the disk prerequisite.
            Assert.False(Checked(new GalrolixPrerequisiteVolumeDisk()).IsRespected());
            Command("df", "Filesystem 1G-blocks Used Available Capacity Mounted on\n/dev/disk1 100 95 5 95% /");
            // 5 gigabytes free at 95% use fails the suggestion. 6 free at 94% passes it.
            Assert.False(Checked(new GalrolixSuggestionVolumeDisk()).IsRespected());
            Command("df", "Filesystem 1G-blocks Used Available Capacity Mounted on\n/dev/disk1 100 94 6 94% /");
            Assert.True(Checked(new GalrolixSuggestionVolumeDisk()).IsRespected());

            // A reboot 8 days ago fails the uptime suggestion, and one 7 days ago passes it.
            Command("last", "reboot    ~                         " + DateTime.Now.AddDays(-8).ToString("ddd MMM dd HH:mm", new System.Globalization.CultureInfo("en-US")));
            Assert.False(Checked(new GalrolixSuggestionSystemUptime()).IsRespected());
            Command("last", "reboot    ~                         " + DateTime.Now.AddDays(-7).ToString("ddd MMM dd HH:mm", new System.Globalization.CultureInfo("en-US")));
            Assert.True(Checked(new GalrolixSuggestionSystemUptime()).IsRespected());
            // macOS pads a day under 10 with a space.
            DateTime first = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Command("last", "reboot    ~                         " + first.ToString("ddd MMM  d HH:mm", new System.Globalization.CultureInfo("en-US")));
            // Reads the private lastReboot field by reflection. The line has no year, and a
            // single-digit day padded with two spaces must still parse to the first of the current
            // month at midnight.
            Assert.Equal(first, typeof(GalrolixSuggestionSystemUptime).GetField("lastReboot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Checked(new GalrolixSuggestionSystemUptime())));

            Command("dotnet", "Microsoft.AspNetCore.App 5.0.1 [/usr/share/dotnet]\nMicrosoft.NETCore.App 2.1.30 [/usr/share/dotnet]");
            // A 5.0.1 ASP.NET Core line beside NETCore.App 2.1.30 is not enough. NETCore.App
            // 3.1.32 on its own meets the prerequisite.
            Assert.False(Checked(new GalrolixPrerequisiteDotNetCore()).IsRespected());
            Command("dotnet", "Microsoft.NETCore.App 3.1.32 [/usr/share/dotnet]");
            Assert.True(Checked(new GalrolixPrerequisiteDotNetCore()).IsRespected());
        }
    }
}

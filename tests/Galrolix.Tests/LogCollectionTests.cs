/*
 * Tests log collection on the KEIAdv page from start to finish, then archive reuse and expiry,
 * archive building without temp variables, and token validation. The page builds a ZIP of logs,
 * reports and a cache copy into ProgramPath.ArchiveDir. It uploads that ZIP only after a token is
 * entered, and a local server decides whether the token is accepted and whether the upload is
 * stored. The end-to-end test uses the server's running state, its token list and its store folder
 * to drive each error branch in turn.
 */
using System;
using System.IO;
using System.Linq;
using AlroRex;
using Ionic.Zip;
using LanlaLin.Code;
using Xamarin.Forms;
using Xunit;

namespace Galrolix.Tests
{
    public class LogCollectionTests
    {
        const string Api = "http://localhost:8765/KCWebAPI/api/";
        /// <summary>
        /// Error text the page is expected to show both when the server cannot be reached and when
        /// it fails to store the archive.
        /// </summary>
        const string UnableToCollect = "Unable to collect Galrolix logs";

        public LogCollectionTests()
        {
            // Registers 12345 as a token the server accepts. The archive folder is cleared so that
            // exactly one archive exists after the page builds its own.
            Fixture.Reset().Tokens.Add("12345");
            if (Directory.Exists(ProgramPath.ArchiveDir))
                Directory.Delete(ProgramPath.ArchiveDir, true);
        }

        [Fact]
        public void CheckBuildsTheArchiveAndUploadsItWithAValidToken()
        {
            Fixture.Start(false);
            ConfigurationCacheManager.SetCacheFullPathTempTV("/tmp/tv", "true");
            // Removed first because the archive step is expected to create this file, put it in
            // the ZIP and then delete it from the working folder.
            File.Delete("AssistantToken.txt");
            string library = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library");
            bool libraryExisted = Directory.Exists(library);
            // Creates an Assistant log under the user's Library folder so the archive has an
            // application log to pick up.
            string assistantLog = Path.Combine(Directory.CreateDirectory(Path.Combine(library, "Application Support", "Solritia Dalnovik", "Galrolix Assistant", "Logs")).FullName, "galrolix-test.log");
            File.WriteAllText(assistantLog, "log");
            var page = new KEIAdv();
            // The send form appears only after the archive is built, so this waits for it with the
            // larger limit of 120.
            Fixture.WaitUntil(() => page.FindByName<Grid>("FormSendDataGrid").IsVisible, 120);
            // Removes only what this test created: the log file if Library already existed,
            // otherwise the whole Library folder.
            if (libraryExisted)
                File.Delete(assistantLog);
            else
                Directory.Delete(library, true);

            // Single fails the test unless exactly one archive was produced.
            string archive = Directory.GetFiles(ProgramPath.ArchiveDir, "ErrorLogs_*.ZIP").Single();
            using (var zip = ZipFile.Read(archive))
            {
                string[] entries = zip.Entries.Select(e => e.FileName).ToArray();
                Assert.Contains("KEIReport.html", entries);
                Assert.Contains("Galrolix Remote Support Agent.log", entries);
                Assert.Contains("AssistantProcesses.txt", entries);
                // The cache copy goes under System/ with a name that starts with KCCache_v.
                Assert.Contains(entries, e => e.StartsWith("System/KCCache_v"));
                Assert.Contains("GalrolixAssistantAppData/Logs/galrolix-test.log", entries);
                Assert.Contains("AssistantToken.txt", entries);
                Assert.False(File.Exists("AssistantToken.txt"));
                using (var report = new StreamReader(zip["KEIReport.html"].OpenReader()))
                    Assert.Contains("<h2>Network interfaces</h2>", report.ReadToEnd());
            }

            var token = page.FindByName<Entry>("TokenEntry");
            var collect = page.FindByName<Button>("CollectButton");
            var error = page.FindByName<Label>("InvalidTokenLabel");
            // A four-digit token keeps the collect button disabled, and five digits enable it.
            token.Text = "1234";
            Assert.False(collect.IsEnabled);
            token.Text = "12345";
            Assert.True(collect.IsEnabled);
            // With the server stopped, the upload fails and the button comes back with the generic
            // error.
            Fixture.WithServerStopped(() =>
            {
                Fixture.Click(page, "CollectButton");
                Fixture.WaitUntil(() => error.IsVisible && collect.IsVisible);
            });
            Assert.Equal(UnableToCollect, error.Text);

            Fixture.Server.Tokens.Add("12345");
            // A token the server does not hold gives the expired-token message.
            token.Text = "99999";
            Fixture.Click(page, "CollectButton");
            Fixture.WaitUntil(() => error.Text == "Authorization token is not valid any more" && collect.IsVisible);

            // The server fails to store the archive.
            token.Text = "12345";
            // Pointing the store at a folder that does not exist makes the server-side save fail.
            Fixture.Server.StoreDir = Path.Combine(Fixture.Store, "missing");
            Fixture.Click(page, "CollectButton");
            Fixture.WaitUntil(() => error.Text == UnableToCollect && collect.IsVisible);

            // With the store restored, the upload succeeds and the archive keeps its file name on
            // the server.
            Fixture.Server.StoreDir = Fixture.Store;
            Fixture.Click(page, "CollectButton");
            Fixture.WaitUntil(() => page.FindByName<StackLayout>("UploadLayout").IsVisible);
            Assert.True(File.Exists(Path.Combine(Fixture.Store, Path.GetFileName(archive))));
        }

        [Fact]
        public void RecentArchiveIsReusedAndAnExpiredOneRemoved()
        {
            // A unique temp folder keeps runs from seeing each other's archives.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrolix-archive-" + Guid.NewGuid().ToString("N"))).FullName;
            string archive = Path.Combine(folder, "ErrorLogs_host_1.ZIP");
            File.WriteAllText(archive, "zip");
            // At 20 minutes old the archive is within the 30-minute limit, so it is returned for
            // reuse.
            File.SetLastWriteTime(archive, DateTime.Now.AddMinutes(-20));

            Assert.True(KCZIPDataArchive.ExistRecentZipErrorLogs(out string reused, 30, folder));
            Assert.Equal(archive, reused);

            // At 31 minutes it is past the limit. The test expects the whole folder to be deleted,
            // not just the file.
            File.SetLastWriteTime(archive, DateTime.Now.AddMinutes(-31));
            Assert.False(KCZIPDataArchive.ExistRecentZipErrorLogs(out reused, 30, folder));
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void ArchiveIsMadeWithoutTempVariablesAndWithAnOffCatFolderMissingOrHoldingFolders()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrolix-archive-" + Guid.NewGuid().ToString("N"))).FullName;
            // Saves TMPDIR and TEMP before clearing them, and the finally block puts them back so
            // later tests are unaffected.
            string tmpdir = Environment.GetEnvironmentVariable("TMPDIR"), temp = Environment.GetEnvironmentVariable("TEMP");
            Environment.SetEnvironmentVariable("TMPDIR", null);
            Environment.SetEnvironmentVariable("TEMP", null);
            try
            {
                // The first run leaves the OffCat folder missing, which must still give an
                // archive.
                var config = new DataArchiveConfig { MachineInfo = "missing", AppDataPath = folder, ArchiveDir = folder, SkipEncryption = true, GalrolixSetupPath = folder,
                    OffCatLogDir = Path.Combine(folder, "LOG", "OffCat"), LogDir = Directory.CreateDirectory(Path.Combine(folder, "LOG")).FullName, LogFileName = "none.log",
                    WinSatPathFile = ProgramPath.WinSatPathFile(), TempPath = ProgramPath.GetTempPath() };
                Assert.True(KCZIPDataArchive.CreateZipErrorLogs(out string archive, config, new GalrolixAssistantInfoMac()));

                // The second run adds a subfolder holding a file, which is expected to keep its
                // relative path inside the ZIP.
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(config.OffCatLogDir, "Run")).FullName, "offcat.log"), "log");
                config.MachineInfo = "folders";
                Assert.True(KCZIPDataArchive.CreateZipErrorLogs(out archive, config, new GalrolixAssistantInfoMac()));
                using (var zip = ZipFile.Read(archive))
                    Assert.NotNull(zip["OffCat/Run/offcat.log"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TMPDIR", tmpdir);
                Environment.SetEnvironmentVariable("TEMP", temp);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TokenIsValidInvalidOrUnanswered()
        {
            // The result is a nullable bool: true for a known token and false for an unknown one.
            Assert.True(KCWebAPIManager.IsValidToken("12345", Api + "key", Api + "token/{0}", "host", "M1"));
            Assert.False(KCWebAPIManager.IsValidToken("99999", Api + "key", Api + "token/{0}", "host", "M1"));
            // Null when the token endpoint does not answer.
            Assert.Null(KCWebAPIManager.IsValidToken("12345", Api + "key", Api + "missing/{0}", "host", "M1"));
        }
    }
}

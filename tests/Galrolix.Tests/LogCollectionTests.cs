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

        public LogCollectionTests()
        {
            Fixture.Reset().Tokens.Add("12345");
            if (Directory.Exists(ProgramPath.ArchiveDir))
                Directory.Delete(ProgramPath.ArchiveDir, true);
        }

        [Fact]
        public void CheckBuildsTheArchiveAndUploadsItWithAValidToken()
        {
            Fixture.Start(false);
            ConfigurationCacheManager.SetCacheFullPathTempTV("/tmp/tv", "true");
            var page = new KEIAdv();
            Fixture.WaitUntil(() => page.FindByName<Grid>("FormSendDataGrid").IsVisible, 120);

            string archive = Directory.GetFiles(ProgramPath.ArchiveDir, "ErrorLogs_*.ZIP").Single();
            using (var zip = ZipFile.Read(archive))
            {
                string[] entries = zip.Entries.Select(e => e.FileName).ToArray();
                Assert.Contains("KEIReport.html", entries);
                Assert.Contains("Galrolix Remote Support Agent.log", entries);
                Assert.Contains("AssistantProcesses.txt", entries);
                Assert.Contains(entries, e => e.StartsWith("System/KCCache_v"));
                using (var report = new StreamReader(zip["KEIReport.html"].OpenReader()))
                    Assert.Contains("<h2>Network interfaces</h2>", report.ReadToEnd());
            }

            var token = page.FindByName<Entry>("TokenEntry");
            var collect = page.FindByName<Button>("CollectButton");
            token.Text = "1234";
            Assert.False(collect.IsEnabled);
            token.Text = "99999";
            Assert.True(collect.IsEnabled);
            Fixture.Click(page, "CollectButton");
            Fixture.WaitUntil(() => page.FindByName<Label>("InvalidTokenLabel").IsVisible && collect.IsVisible);

            token.Text = "12345";
            Fixture.Click(page, "CollectButton");
            Fixture.WaitUntil(() => page.FindByName<StackLayout>("UploadLayout").IsVisible);
            Assert.True(File.Exists(Path.Combine(Fixture.Store, Path.GetFileName(archive))));
        }

        [Fact]
        public void RecentArchiveIsReusedAndAnExpiredOneRemoved()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrolix-archive-" + Guid.NewGuid().ToString("N"))).FullName;
            string archive = Path.Combine(folder, "ErrorLogs_host_1.ZIP");
            File.WriteAllText(archive, "zip");
            File.SetLastWriteTime(archive, DateTime.Now.AddMinutes(-20));

            Assert.True(KCZIPDataArchive.ExistRecentZipErrorLogs(out string reused, 30, folder));
            Assert.Equal(archive, reused);

            File.SetLastWriteTime(archive, DateTime.Now.AddMinutes(-31));
            Assert.False(KCZIPDataArchive.ExistRecentZipErrorLogs(out reused, 30, folder));
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void TokenIsValidInvalidOrUnanswered()
        {
            Assert.True(KCWebAPIManager.IsValidToken("12345", Api + "key", Api + "token/{0}", "host", "M1"));
            Assert.False(KCWebAPIManager.IsValidToken("99999", Api + "key", Api + "token/{0}", "host", "M1"));
            Assert.Null(KCWebAPIManager.IsValidToken("12345", Api + "key", Api + "missing/{0}", "host", "M1"));
        }
    }
}

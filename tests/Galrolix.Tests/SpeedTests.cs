/*
 * Tests the page that measures download and upload speed against two services and caches each
 * result. Every test starts from a reset fixture in the mode that opens the monitor. The helper
 * `CheckOnThePage` shows a new page, presses its check button and waits until the first service's
 * download label no longer reads "-". The tests then cover four cases: both measurements and their
 * cache, cached results shown red when under a minimum, the time limit on cached results, and a
 * service switched off on the server.
 */
using System;
using System.Globalization;
using System.Xml;
using AlroRex;
using LanlaLin.Code;
using Xamarin.Forms;
using Xunit;

namespace Galrolix.Tests
{
    public class SpeedTests
    {
        public SpeedTests()
        {
            Fixture.Reset();
            Fixture.Start(true);
        }

        /// <summary>
        /// Waits only on the first service's download label, so callers that need the second
        /// service's labels must wait for them separately; "-" is the placeholder the label shows
        /// before a result arrives.
        /// </summary>
        static SpeedTest CheckOnThePage()
        {
            var page = new SpeedTest();
            page.SendAppearing();
            Fixture.Click(page, "CheckButton");
            Fixture.WaitUntil(() => page.FindByName<Label>("TextBlockSpeedTestDownload").Text != "-");
            return page;
        }

        [Fact]
        public void CheckMeasuresBothServicesAndCachesTheResults()
        {
            SpeedTest page = CheckOnThePage();
            Fixture.WaitUntil(() => page.FindByName<Label>("TextBlockGalrolixDownload").Text != "-");

            foreach (string row in new[] { "TextBlockSpeedTestDownload", "TextBlockSpeedTestUpload", "TextBlockGalrolixDownload", "TextBlockGalrolixTestUpload" })
                Assert.True(double.Parse(page.FindByName<Label>(row).Text, CultureInfo.InvariantCulture) > 0, row);
            // Only the first service's result carries a country, and the fixture's test setup
            // yields Belgium.
            Assert.Equal("Belgium", KcSpeedTestManager.CurrentInfoResultSpeedTestInternet.Country);
            // A check just made must count as fresh within a 60-minute window for both services.
            Assert.True(KcSpeedTestManager.CacheNotObsoleteInfoSpeedTest(new InfoResultSpeedTestInternet(), 60, "true"));
            Assert.True(KcGalrolixSpeedTestManager.CacheNotObsoleteInfoSpeedTestGalrolix(new InfoResultSpeedTest(""), 60, "true"));
        }

        [Fact]
        public void FreshCachedResultsAreShownRedUnderTheMinimumAndNaForZero()
        {
            // The cached values decide the expected colours: 1.5 and 0.5 fall under the minimum
            // and show red, 3 does not, and 0 shows "NA" in black instead of red.
            ConfigurationCacheManager.SetCacheInfoResultSpeedTestInternet(new InfoResultSpeedTestInternet { DownloadSpeed = 1.5, UploadSpeed = 3 }, "true");
            ConfigurationCacheManager.SetCacheInfoResultSpeedTestGalrolix(new InfoResultSpeedTest("") { DownloadSpeed = 0, UploadSpeed = 0.5 }, "true");

            SpeedTest page = CheckOnThePage();
            Fixture.WaitUntil(() => page.FindByName<Label>("TextBlockGalrolixDownload").Text != "-");

            // "1.5" rather than a measured number shows that the fresh cache was used instead of a
            // new test.
            Assert.Equal("1.5", page.FindByName<Label>("TextBlockSpeedTestDownload").Text);
            Assert.Equal(Color.Red, page.FindByName<Label>("TextBlockSpeedTestDownload").TextColor);
            Assert.Equal(Color.Black, page.FindByName<Label>("TextBlockSpeedTestUpload").TextColor);
            Assert.Equal("NA", page.FindByName<Label>("TextBlockGalrolixDownload").Text);
            Assert.Equal(Color.Black, page.FindByName<Label>("TextBlockGalrolixDownload").TextColor);
            Assert.Equal(Color.Red, page.FindByName<Label>("TextBlockGalrolixTestUpload").TextColor);
        }

        [Fact]
        public void CachedResultsOlderThanTheirMinutesAreObsolete()
        {
            // Writes a result to the cache, then moves its stored `TESTDATETIME` back 61 minutes
            // in the same format it is saved in.
            ConfigurationCacheManager.SetCacheInfoResultSpeedTestInternet(new InfoResultSpeedTestInternet { DownloadSpeed = 20 }, "true");
            var doc = new XmlDocument();
            doc.Load(Fixture.CacheFile);
            doc.DocumentElement.SelectSingleNode("INTERNETSPEED").Attributes["TESTDATETIME"].Value =
                DateTime.Now.AddMinutes(-61).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            doc.Save(Fixture.CacheFile);

            // The call fills this object from the cache even when the result is obsolete, so
            // `DownloadSpeed` reads 20 below.
            var cached = new InfoResultSpeedTestInternet();
            // 61 minutes old is past a 60-minute window but inside a 62-minute one.
            Assert.False(KcSpeedTestManager.CacheNotObsoleteInfoSpeedTest(cached, 60, "true"));
            Assert.True(KcSpeedTestManager.CacheNotObsoleteInfoSpeedTest(cached, 62, "true"));
            Assert.Equal(20, cached.DownloadSpeed);
        }

        [Fact]
        public void SwitchedOffServiceIsNotTested()
        {
            // Switching off the second service on the server leaves its label at "-" and its
            // current result null. `CheckOnThePage` still returns, because it waits only on the
            // first service.
            Fixture.Server.SpeedTest = "Disabled";

            SpeedTest page = CheckOnThePage();

            Assert.Equal("-", page.FindByName<Label>("TextBlockGalrolixDownload").Text);
            Assert.Null(KcGalrolixSpeedTestManager.CurrentInfoResultSpeedTestGalrolix);
        }
    }
}

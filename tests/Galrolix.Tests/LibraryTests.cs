/*
 * Tests the configuration cache, the internet check and the web API helpers against a local HTTP
 * server on port 8765, which the shared Fixture sets up and resets. xUnit builds a new
 * LibraryTests for every test, so the constructor's Fixture.Reset runs before each one. Several
 * tests load the cache XML file, change an attempt counter or a first-attempt timestamp, and save
 * it again. This moves an attempt window into the past without waiting for real time to pass.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using GalrolixExperienceIndex.Code;
using LanlaLin.Code;
using Xunit;

namespace Galrolix.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Passed as the last argument of every cache call. The tests also load and save the cache
        /// file as plain XML, so the file must stay readable in that form.
        /// </summary>
        const string NoEncrypt = "true";
        /// <summary>
        /// Base of every endpoint used here. The tests append key, kei, nokey or info to it.
        /// </summary>
        const string Api = "http://localhost:8765/KCWebAPI/api/";

        public LibraryTests() => Fixture.Reset();

        /// <summary>
        /// Fixes every argument except the user name. The 10 and 3 match the window minutes and
        /// attempt limit that the attempt tests pass to the cache checks.
        /// </summary>
        static int Kei(string user) =>
            ConfigurationCacheManager.GetKeiValuebyUserNameOfficeToday("BE", "Brussels", user, "M1", 10, 3, Api + "key", Api + "kei", "host", NoEncrypt);

        [Fact]
        public void KeiValueComesFromTheServerThenFromTheCache()
        {
            Fixture.Server.Users["alice"] = 10;
            // The first call gets alice's value from the server. Changing it to 15 on the next
            // line must not change the result, which shows the second read comes from the cache.
            Assert.Equal(10, Kei("alice"));
            Fixture.Server.Users["alice"] = 15;
            Assert.Equal(10, Kei("alice"));
            // The server has no entry for bob, and the test expects -3 for that case.
            Assert.Equal(-3, Kei("bob"));
        }

        [Fact]
        public void KeiCallRefusedByTheServerGivesMinus500()
        {
            // Points the key URL at an endpoint the server refuses, which the test expects to give
            // -500.
            int kei = ConfigurationCacheManager.GetKeiValuebyUserNameOfficeToday("BE", "Brussels", "alice", "M1", 10, 3, Api + "nokey", Api + "kei", "host", NoEncrypt);
            Assert.Equal(-500, kei);
        }

        static void SetFirstAttempt(string attribute, DateTime when)
        {
            var doc = new XmlDocument();
            doc.Load(Fixture.CacheFile);
            // Writes the timestamp as yyyy/MM/dd HH:mm:ss in the invariant culture. This is the
            // format the cache checks are expected to parse back.
            doc.DocumentElement.Attributes[attribute].Value = when.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            doc.Save(Fixture.CacheFile);
        }

        [Fact]
        public void TokenAttemptLimitBlocksThenFreesAfterItsMinutes()
        {
            ConfigurationCacheManager.SetOneWrongAttemptTokenInCache(NoEncrypt, 3);
            ConfigurationCacheManager.SetOneWrongAttemptTokenInCache(NoEncrypt, 3);
            // Two wrong attempts under a limit of 3 do not reach the limit yet.
            Assert.False(ConfigurationCacheManager.IsMaxAttemptValidToken(NoEncrypt, 10, 3));
            ConfigurationCacheManager.SetOneWrongAttemptTokenInCache(NoEncrypt, 3);
            // The third attempt reaches the limit of 3, so the check reports it as reached.
            Assert.True(ConfigurationCacheManager.IsMaxAttemptValidToken(NoEncrypt, 10, 3));

            // Moves the window start 11 minutes back, past the 10-minute window, so the limit no
            // longer counts as reached.
            SetFirstAttempt("DATETIMEFIRSTINCORRECTATTEMPTS2", DateTime.Now.AddMinutes(-11));
            Assert.False(ConfigurationCacheManager.IsMaxAttemptValidToken(NoEncrypt, 10, 3));

            // A fourth wrong attempt starts a new window with one attempt.
            ConfigurationCacheManager.SetOneWrongAttemptTokenInCache(NoEncrypt, 3);
            Assert.False(ConfigurationCacheManager.IsMaxAttemptValidToken(NoEncrypt, 10, 3));
        }

        [Fact]
        public void KeiAttemptLimitStopsCallsWhileReached()
        {
            Fixture.Server.Users["alice"] = 10;
            // The first call creates the cache file whose attributes are edited below.
            Kei("alice");
            var doc = new XmlDocument();
            doc.Load(Fixture.CacheFile);
            doc.DocumentElement.Attributes["NUMBERINCORRECTATTEMPTS"].Value = "3";
            doc.DocumentElement.Attributes["DATETIMEFIRSTINCORRECTATTEMPTS"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            doc.Save(Fixture.CacheFile);

            Assert.True(ConfigurationCacheManager.IsMaxWrongAttemptGetKeiAchieved(NoEncrypt, 10, 3));
            // While 3 wrong attempts fall inside the window, the call returns -1 instead of
            // alice's value.
            Assert.Equal(-1, Kei("alice"));

            SetFirstAttempt("DATETIMEFIRSTINCORRECTATTEMPTS", DateTime.Now.AddMinutes(-11));
            Assert.Equal(10, Kei("alice"));
        }

        [Fact]
        public void TeamViewerTempPathIsKeptInTheCache()
        {
            ConfigurationCacheManager.SetCacheFullPathTempTV("/tmp/tv/TeamViewerQS_en.dmg", NoEncrypt);
            Assert.Equal("/tmp/tv/TeamViewerQS_en.dmg", ConfigurationCacheManager.GetCacheFullPathTempTV(NoEncrypt));
        }

        [Fact]
        public void BrokenCacheFileIsRecreated()
        {
            ConfigurationCacheManager.SetCacheFullPathTempTV("/tmp/tv", NoEncrypt);
            // Replaces the saved cache with malformed XML.
            File.WriteAllText(Fixture.CacheFile, "<KC broken");

            ConfigurationCacheManager.CheckintegrityCache(NoEncrypt);

            var doc = new XmlDocument();
            doc.Load(Fixture.CacheFile);
            // The rebuilt file starts its counters at "0" and has lost the TeamViewer path written
            // earlier.
            Assert.Equal("0", doc.DocumentElement.Attributes["NUMBERINCORRECTATTEMPTS2"].Value);
            Assert.Equal(string.Empty, ConfigurationCacheManager.GetCacheFullPathTempTV(NoEncrypt));
        }

        [Fact]
        public void InternetCheckNeedsOneUrlAnsweringOk()
        {
            // The URLs are separated by semicolons. Nothing is expected to answer on port 1, so
            // the second URL alone must make the check pass.
            Assert.True(KCTestInternetConnectionManager.IsInternetConnected("http://localhost:1/;http://localhost:8765/download/"));
            // A URL that answers with an error status does not count as connected.
            Assert.False(KCTestInternetConnectionManager.IsInternetConnected("http://localhost:1/;http://localhost:8765/missing"));
        }

        [Fact]
        public void WebApiSwitchesAndVersionsFollowTheInfo()
        {
            // The server's info answer follows these two fields, so the speed-test switch reads
            // false and the service reads as not enabled.
            Fixture.Server.SpeedTest = "Disabled";
            Fixture.Server.ServiceState = "DOWN";
            string info = Api + "info";
            Assert.True(KCWebAPIManager.KEISWITCH_STATUS(info));
            Assert.False(KCWebAPIManager.KLEOSSPEEDTESTSWITCH_STATUS(info));
            Assert.Equal("2.0.0", KCWebAPIManager.WEBAPIVERSION(info));
            Assert.Equal("1.0.0", KCWebAPIManager.WEBAPICLIENTVERSION(info));
            Assert.False(KCWebAPIManager.IsEnabledWebAPIService(info));
        }
    }
}

/*
 * Tests the auto-update and remote-support downloads. Each test sets the client version the
 * fixture server reports and places or removes files in its downloads folder or local folders.
 * Starting the app then shows `KCAutoUpdate` or not. Clicking download or support buttons must end
 * on the matching error layout when the file is missing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AlroRex;
using LanlaLin.Code;
using Xamarin.Forms;
using Xunit;

namespace Galrolix.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// The installer name carries version 1.1.0, the newer version the server reports in these
        /// tests.
        /// </summary>
        const string Installer = "Galrolix_Remote_Support_Agent_1.1.0.pkg";

        public UpdateTests() => Fixture.Reset();

        /// <summary>
        /// 1.0.0 matches the running version shown in the footer, so it gives no update. 1.1.0
        /// gives one only while its installer is online.
        /// </summary>
        [Theory]
        [InlineData("1.0.0", true, false)]
        [InlineData("1.1.0", true, true)]
        [InlineData("1.1.0", false, false)]
        public void UpdatePageOnlyForANewerVersionWhoseInstallerIsOnline(string clientVersion, bool installerOnline, bool updatePage)
        {
            Fixture.Server.ClientVersion = clientVersion;
            if (installerOnline)
                File.WriteAllBytes(Path.Combine(Fixture.Downloads, Installer), new byte[1000]);

            Page page = Fixture.Current(Fixture.Start(true));

            Assert.Equal(updatePage, page is KCAutoUpdate);
            if (updatePage)
                Assert.Equal("Galrolix Web System Checker", page.FindByName<Label>("Title").Text);
        }

        [Fact]
        public void FailedInstallerDownloadShowsTheError()
        {
            Fixture.Server.ClientVersion = "1.1.0";
            File.WriteAllBytes(Path.Combine(Fixture.Downloads, Installer), new byte[1000]);
            // Removing any local copy forces a real download. Removing the online installer after
            // the update page is up makes that download fail.
            File.Delete(Path.Combine(ProgramPath.GetTempPath(), Installer));
            Page page = Fixture.Current(Fixture.Start(false));
            File.Delete(Path.Combine(Fixture.Downloads, Installer));

            ((IButtonController)page.FindByName<StackLayout>("CheckerUpdateInfoLayout").Children.OfType<Button>().Single()).SendClicked();

            // The single button in the update info layout starts the download, whose failure makes
            // the error layout visible.
            Fixture.WaitUntil(() => page.FindByName<StackLayout>("CheckerUpdateDownloadingErrorLayout").IsVisible);
        }

        [Theory]
        [InlineData("it-IT", "TeamViewerQS_it.dmg")]
        [InlineData("ja-JP", "TeamViewerQS_en.dmg")]
        public void SupportAsksForTheQuickSupportOfTheLanguageAndShowsAFailedDownload(string culture, string fileName)
        {
            Fixture.Start(false);
            // Deleting the local QuickSupport file makes the support button fetch it.
            File.Delete(Path.Combine(ProgramPath.TVDir, fileName));
            CultureInfo current = Thread.CurrentThread.CurrentCulture;
            // `CurrentCulture`, not the UI culture, picks the file: it-IT gives the Italian file,
            // and ja-JP falls back to the English one. The culture is restored right after the
            // click, so the choice is made during the click.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            var page = new KEIMain();
            try
            {
                Fixture.Click(page, "SupportButton");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
            }

            // The chosen path is read from a private field through reflection.
            string path = (string)typeof(KEIMain).GetField("LocalPathFullFileNameTVQs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            Assert.Equal(fileName, Path.GetFileName(path));
            Fixture.WaitUntil(() => page.FindByName<View>("TeamViewerDownloadingErrorLayout").IsVisible);
            // A failed download leaves no partial ".Download" file behind.
            Assert.False(File.Exists(path + ".Download"));
        }
    }
}

/*
 * Tests how the app starts in both modes. `Start(false)` opens the remote support agent on its
 * GDPR page, with a footer that shows the agent version and the WebAPI status. `Start(true)` opens
 * the web system checker on the performance monitor. Further tests check the Italian texts and a
 * start with the server down.
 */
using System.Globalization;
using System.Threading;
using AlroRex;
using Xamarin.Forms;
using Xunit;

namespace Galrolix.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Only resets; each test chooses its own mode when it calls `Start`.
        /// </summary>
        public StartTests() => Fixture.Reset();

        [Fact]
        public void RemoteSupportAgentStartsOnGdprWithItsFooter()
        {
            App app = Fixture.Start(false);
            var gdpr = Assert.IsType<GDPR>(Fixture.Current(app));
            Label[] footer = Fixture.Footer(gdpr);
            Assert.Equal("Galrolix Remote Support Agent 1.0.0", footer[0].Text);
            // With the server up, the second footer label carries the API version and status in
            // light slate gray.
            Assert.Equal("WebAPI  Version 2.0.0 (Status:UP)", footer[1].Text);
            Assert.Equal(Color.LightSlateGray, footer[1].TextColor);
            Assert.Equal("I accept the GDPR terms", gdpr.FindByName<Button>("AcceptButton").Text);

            // Accepting the terms moves the agent on to `KEIMain`.
            Fixture.Click(gdpr, "AcceptButton");
            Fixture.WaitUntil(() => Fixture.Current(app) is KEIMain);
        }

        [Fact]
        public void WebSystemCheckerStartsOnTheMonitor()
        {
            App app = Fixture.Start(true);
            Assert.IsType<GalrolixBrowserPerformanceMonitor>(Fixture.Current(app));
        }

        [Fact]
        public void PagesShowTheItalianTextsUnderItalian()
        {
            // The UI culture is switched only for this test and restored in `finally`, so a failed
            // assertion cannot leave later tests on the same thread in Italian.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
            try
            {
                Page gdpr = Fixture.Current(Fixture.Start(false));
                Assert.Equal("Visto e approvato", gdpr.FindByName<Button>("AcceptButton").Text);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void BothStartWithTheServerDownAndTheFooterSaysSoInRed()
        {
            // With the server stopped, neither mode fails to start, and the agent's footer turns
            // red and reports the API as unavailable.
            Fixture.WithServerStopped(() =>
            {
                Assert.IsType<GalrolixBrowserPerformanceMonitor>(Fixture.Current(Fixture.Start(true)));
                Page gdpr = Fixture.Current(Fixture.Start(false));
                Label[] footer = Fixture.Footer(gdpr);
                Assert.Equal("WebAPI Unavailable", footer[1].Text);
                Assert.Equal(Color.Red, footer[1].TextColor);
            });
        }
    }
}

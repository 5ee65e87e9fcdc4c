using System.Globalization;
using System.Threading;
using AlroRex;
using Xamarin.Forms;
using Xunit;

namespace Galrolix.Tests
{
    public class StartTests
    {
        public StartTests() => Fixture.Reset();

        static App Start(bool systemChecker) => (App)FormsHost.Host.EnablePlatform(new App(systemChecker));

        static Page Current(App app) => app.MainPage is NavigationPage navigation ? navigation.CurrentPage : app.MainPage;

        [Fact]
        public void RemoteSupportAgentStartsOnGdprWithItsFooter()
        {
            App app = Start(false);
            var gdpr = Assert.IsType<GDPR>(Current(app));
            Label[] footer = Fixture.Footer(gdpr);
            Assert.Equal("Galrolix Remote Support Agent 1.0.0", footer[0].Text);
            Assert.Equal("WebAPI  Version 2.0.0 (Status:UP)", footer[1].Text);

            ((IButtonController)gdpr.FindByName<Button>("AcceptButton")).SendClicked();
            Fixture.WaitUntil(() => Current(app) is KEIMain);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AlroRex;
using LanlaLin.Code;
using StandIn;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galrolix.Tests
{
    /// <summary>
    /// The stand-in server on the port the embedded settings name, the macOS command stand-ins
    /// first on PATH, TMPDIR set and Forms set up, as the start commands do.
    /// </summary>
    public static class Fixture
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
        public static readonly string Downloads = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrolix-downloads")).FullName;
        public static readonly string Store = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrolix-store")).FullName;
        public static StandInServer Server { get; private set; }

        static Fixture()
        {
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "macos") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("TMPDIR", Path.GetTempPath());
            FormsHost.Host.Init();
            Server = new StandInServer { DownloadDir = Downloads, StoreDir = Store }.Start();
        }

        /// <summary>
        /// Stops the server for the duration of an action, then starts a fresh one.
        /// </summary>
        public static void WithServerStopped(Action action)
        {
            Server.Dispose();
            try
            {
                action();
            }
            finally
            {
                Server = new StandInServer { DownloadDir = Downloads, StoreDir = Store }.Start();
            }
        }

        public static App Start(bool systemChecker) => (App)FormsHost.Host.EnablePlatform(new App(systemChecker));

        public static Page Current(App app) => app.MainPage is NavigationPage navigation ? navigation.CurrentPage : app.MainPage;

        public static void Click(Page page, string button) => ((IButtonController)page.FindByName<Button>(button)).SendClicked();

        /// <summary>
        /// Puts the server back to its start options and forgets the cached WebAPI info and the
        /// cache file, so that each test starts afresh.
        /// </summary>
        public static StandInServer Reset()
        {
            var fresh = new StandInServer();
            Server.Version = fresh.Version;
            Server.ClientVersion = fresh.ClientVersion;
            Server.ServiceState = fresh.ServiceState;
            Server.SpeedTest = fresh.SpeedTest;
            Server.Tokens.Clear();
            Server.Users.Clear();
            typeof(KCWebAPIManager).GetField("_XMLInfoWebApi", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
            foreach (string file in Directory.GetFiles(ProgramPath.SystemLogDir))
                File.Delete(file);
            foreach (string file in Directory.GetFiles(Downloads))
                File.Delete(file);
            KcSpeedTestManager.CurrentInfoResultSpeedTestInternet = null;
            KcGalrolixSpeedTestManager.CurrentInfoResultSpeedTestGalrolix = null;
            return Server;
        }

        public static string CacheFile => Directory.GetFiles(ProgramPath.SystemLogDir, "KCCache_*.xml")[0];

        public static IEnumerable<Element> Descendants(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (Element descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// The footer's two texts: product and version, then the WebAPI.
        /// </summary>
        public static Label[] Footer(Page page)
        {
            var footer = Descendants(page).OfType<AlroRex.UI._uc.UCSystemVersion>().Single();
            return new[] { footer.FindByName<Label>("LbEtClientVersion"), footer.FindByName<Label>("LbEtServerVersion") };
        }

        /// <summary>
        /// Waits for a background worker's outcome.
        /// </summary>
        public static void WaitUntil(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Condition not met in time");
                Thread.Sleep(50);
            }
        }
    }
}

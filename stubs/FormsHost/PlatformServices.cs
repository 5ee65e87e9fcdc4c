// Part of the plain stand-in for the macOS platform (see Host.cs).
using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => Host.Window != null && Host.Window.InvokeRequired;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.macOS;

        public void BeginInvokeOnMainThread(Action action)
        {
            // Before the window has a handle, the action runs at once on the calling thread. The
            // macOS platform always queues it to the main thread instead.
            if (Host.Window != null && Host.Window.IsHandleCreated)
                Host.Window.BeginInvoke(action);
            else
                action();
        }

        public Ticker CreateTicker() => new HostTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", string.Empty).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium:
                case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Header: return 18;
                case NamedSize.Title: return 22;
                default: return 14;
            }
        }

        public Xamarin.Forms.Color GetNamedColor(string name) => Xamarin.Forms.Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri));
        }

        /// <summary>
        /// This stub throws here, while the macOS platform returns the application's isolated
        /// storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this host");

        public void OpenUriAction(Uri uri) => System.Diagnostics.Process.Start("open", uri.AbsoluteUri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// Sizes come from Painter.Measure rather than native controls. An unbounded width is
        /// measured as 10000, and the minimum equals the request.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            SizeF size = Painter.Measure(view, double.IsInfinity(widthConstraint) ? 10000 : widthConstraint);
            var request = new Xamarin.Forms.Size(Math.Ceiling(size.Width), Math.Ceiling(size.Height));
            return new SizeRequest(request, request);
        }

        sealed class HostTicker : Ticker
        {
            System.Threading.Timer timer;

            protected override void EnableTimer() =>
                timer = new System.Threading.Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }
    }
}

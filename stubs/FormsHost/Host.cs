// Plain stand-in for the macOS platform of Xamarin.Forms (Xamarin.Mac renderers and Cocoa), which
// cannot run here: it lets Forms run off a device and shows the current page in a WinForms window.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public static class Host
    {
        internal static HostWindow Window;

        /// <summary>
        /// Sets the platform services and the system resources, so that pages can be built and
        /// laid out. Tests call it without opening the window.
        /// </summary>
        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        /// <summary>
        /// Opens the window first, so that the app's workers report on its thread, then builds the
        /// app and shows its current page until the window closes.
        /// </summary>
        public static void Run(Func<Application> createApp)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            Window = new HostWindow();
            Window.Show(EnablePlatform(createApp()));
            System.Windows.Forms.Application.Run(Window);
        }

        /// <summary>
        /// Marks every element of the app as having a platform, now and whenever one is added.
        /// Without it Forms neither measures nor lays out anything.
        /// </summary>
        public static Application EnablePlatform(Application app)
        {
            app.DescendantAdded += (sender, e) => Enable(e.Element);
            Enable(app);
            return app;
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (visual is Entry entry)
                {
                    entry.FocusChangeRequested -= OnFocusChangeRequested;
                    entry.FocusChangeRequested += OnFocusChangeRequested;
                }
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
                Enable(child);
        }

        static void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            Window?.SetFocus(e.Focus ? (Entry)sender : null);
            e.Result = true;
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

// Stand-in for Xamarin.Essentials: the served package throws off a device, so these members
// answer from this machine. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Name => Environment.MachineName;

        public static Version Version => Environment.OSVersion.Version;

        public static string Platform => Environment.OSVersion.Platform == PlatformID.Unix ? "Unix" : Environment.OSVersion.Platform.ToString();
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                try
                {
                    var bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                    return new DisplayInfo(bounds.Width, bounds.Height);
                }
                catch (Exception)
                {
                    // No display to ask (no X server).
                    return new DisplayInfo(0, 0);
                }
            }
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

    public static class Connectivity
    {
        static IEnumerable<NetworkInterface> UpInterfaces =>
            NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        public static NetworkAccess NetworkAccess => UpInterfaces.Any() ? NetworkAccess.Internet : NetworkAccess.None;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            UpInterfaces.Select(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? ConnectionProfile.Ethernet
                : n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionProfile.WiFi
                : ConnectionProfile.Unknown).Distinct().ToList();
    }
}

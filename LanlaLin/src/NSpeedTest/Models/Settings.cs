/*
 * Plain data that SpeedTestClient.GetSettings fills from the configuration and server XML; there,
 * each ThreadsPerUrl defaults to 2 when its attribute is missing.
 */
using System.Collections.Generic;

namespace NSpeedTest.Models
{
    /// <summary>
    /// The speedtest.net settings (client, download and upload) and the server list.
    /// </summary>
    public class Settings
    {
        public Client Client { get; set; }
        public Download Download { get; set; }
        public Upload Upload { get; set; }
        public List<Server> Servers { get; set; }
    }

    public class Client
    {
        public string Ip { get; set; }
        public string Isp { get; set; }
        /// <summary>
        /// 0 when the configuration has no isprating attribute.
        /// </summary>
        public double IspRating { get; set; }
    }

    public class Download
    {
        public int ThreadsPerUrl { get; set; }
    }

    public class Upload
    {
        public int ThreadsPerUrl { get; set; }
    }
}

/*
 * GetSettings reads the configuration and the server list, and each test method takes one Server
 * from that list. Latency is timed over repeated small GETs. Download and upload each build a list
 * of transfers and pass it to MeasureSpeed, which runs them in parallel over one HttpClient and
 * turns total bytes and elapsed time into a rate. Every call blocks on its HTTP tasks, so failures
 * surface as exceptions from the calling method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using NSpeedTest.Models;

namespace NSpeedTest
{
    /// <summary>
    /// Client of the speedtest.net protocol: the settings and servers XML, latency.txt,
    /// random{N}x{N}.jpg downloads and form posts to upload.php. Speeds are in Kbit/s.
    /// </summary>
    public class SpeedTestClient : ISpeedTestClient
    {
        /// <summary>
        /// Each side N becomes random{N}x{N}.jpg, so one round downloads three images.
        /// </summary>
        private static readonly int[] DownloadSizes = { 350, 750, 1500 };
        /// <summary>
        /// Four chunks of 262144 letters, one ASCII byte each, make 1 MiB of upload per round.
        /// </summary>
        private const int UploadChunkSize = 256 * 1024;
        private const int UploadChunks = 4;

        private readonly string configUrl;
        private readonly string serversUrl;

        public SpeedTestClient(string configUrl, string serversUrl)
        {
            this.configUrl = configUrl;
            this.serversUrl = serversUrl;
        }

        public Settings GetSettings()
        {
            using (var client = new HttpClient())
            {
                // Both documents are fetched with one client through blocking .Result calls.
                // isprating is parsed in the invariant culture, so the dot is always the decimal
                // mark.
                var config = XDocument.Parse(client.GetStringAsync(configUrl).Result).Root;
                var servers = XDocument.Parse(client.GetStringAsync(serversUrl).Result).Descendants("server");
                var clientNode = config.Element("client");
                return new Settings
                {
                    Client = new Client
                    {
                        Ip = (string)clientNode.Attribute("ip"),
                        Isp = (string)clientNode.Attribute("isp"),
                        IspRating = double.Parse((string)clientNode.Attribute("isprating") ?? "0", CultureInfo.InvariantCulture)
                    },
                    Download = new Download { ThreadsPerUrl = (int?)config.Element("download")?.Attribute("threadsperurl") ?? 2 },
                    Upload = new Upload { ThreadsPerUrl = (int?)config.Element("upload")?.Attribute("threadsperurl") ?? 2 },
                    Servers = servers.Select(s => new Server
                    {
                        Url = (string)s.Attribute("url"),
                        Url2 = (string)s.Attribute("url2"),
                        Name = (string)s.Attribute("name"),
                        Sponsor = (string)s.Attribute("sponsor"),
                        Country = (string)s.Attribute("country")
                    }).ToList()
                };
            }
        }

        public int TestServerLatency(Server server, int retryCount = 3)
        {
            var latencyUri = new Uri(new Uri(server.Url), "latency.txt");
            var timer = new Stopwatch();
            using (var client = new HttpClient())
            {
                // The stopwatch runs only around each request and adds up across them. Three
                // requests of 30, 42 and 51 ms give 123 / 3 = 41 ms, truncated to whole
                // milliseconds.
                for (int i = 0; i < retryCount; i++)
                {
                    timer.Start();
                    client.GetStringAsync(latencyUri).Wait();
                    timer.Stop();
                }
            }
            return (int)(timer.ElapsedMilliseconds / retryCount);
        }

        public double TestDownloadSpeed(Server server, int simultaniousDownloads = 2, int retryCount = 1)
        {
            var urls = new List<Uri>();
            // URLs are grouped by size, each repeated retryCount times. A retryCount of 2 gives
            // 350, 350, 750, 750, 1500, 1500.
            foreach (int size in DownloadSizes)
                for (int i = 0; i < retryCount; i++)
                    urls.Add(new Uri(new Uri(server.Url), $"random{size}x{size}.jpg"));

            // The bytes counted are the body lengths of the downloaded images.
            return MeasureSpeed(urls, simultaniousDownloads, (client, url) => client.GetByteArrayAsync(url).Result.Length);
        }

        public double TestUploadSpeed(Server server, int simultaniousUploads = 2, int retryCount = 1)
        {
            var random = new Random();
            var chunks = new List<string>();
            for (int i = 0; i < UploadChunks * retryCount; i++)
            {
                var chars = new char[UploadChunkSize];
                for (int c = 0; c < chars.Length; c++)
                    chars[c] = (char)('A' + random.Next(26));
                chunks.Add(new string(chars));
            }

            return MeasureSpeed(chunks, simultaniousUploads, (client, chunk) =>
            {
                // The chunk is letters only, so it needs no form escaping.
                var content = new StringContent("content1=" + chunk, System.Text.Encoding.ASCII, "application/x-www-form-urlencoded");
                // The form is posted to the server URL itself, and a non-success status throws.
                // Only the chunk's letters are counted, not the content1= prefix.
                client.PostAsync(server.Url, content).Result.EnsureSuccessStatusCode();
                return chunk.Length;
            });
        }

        /// <summary>
        /// Runs the transfers with at most <paramref name="parallel"/> at a time and returns the
        /// bytes moved as Kbit/s over the whole run.
        /// </summary>
        private static double MeasureSpeed<T>(IEnumerable<T> items, int parallel, Func<HttpClient, T, int> transfer)
        {
            long bytes = 0;
            var timer = Stopwatch.StartNew();
            using (var client = new HttpClient())
            {
                // Math.Max makes a parallel value of 0 or less run one transfer at a time.
                // Interlocked.Add is needed because transfers finish on several threads.
                Parallel.ForEach(items, new ParallelOptions { MaxDegreeOfParallelism = Math.Max(1, parallel) },
                    item => System.Threading.Interlocked.Add(ref bytes, transfer(client, item)));
            }
            timer.Stop();
            // Kbit here means 1024 bits: 3000000 bytes in 2 s give 3000000 × 8 / 1024 / 2 ≈ 11719
            // Kbit/s. The 1 ms floor avoids dividing by zero.
            return bytes * 8 / 1024.0 / Math.Max(timer.Elapsed.TotalSeconds, 0.001);
        }
    }
}

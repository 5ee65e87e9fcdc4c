namespace NSpeedTest.Models
{
    public class Server
    {
        /// <summary>
        /// The server's upload.php address; the other test files sit in the same folder.
        /// </summary>
        public string Url { get; set; }
        public string Url2 { get; set; }
        public string Name { get; set; }
        public string Sponsor { get; set; }
        public string Country { get; set; }
        public int Latency { get; set; }
    }
}

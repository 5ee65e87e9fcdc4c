/*
 * Holds the descriptive results of an internet speed test, adding address, provider, chosen server
 * and latency text to the base result labelled "Speed Test Internet".
 */
namespace LanlaLin.Code
{
    public class InfoResultSpeedTestInternet:InfoResultSpeedTest
    {
        public InfoResultSpeedTestInternet() : base("Speed Test Internet")
        {
        }

        public string IP { get; set; }
        public string ISP { get; set; }
        public string IspRating { get; set; }
        public string DefaultCountry { get; set; }
        public string Server { get; set; }
        public string Sponsor { get; set; }
        public string Latency { get; set; }
        public string Country { get; set; }
    }
    
}

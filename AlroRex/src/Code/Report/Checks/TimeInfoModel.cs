/*
 * Holds the report's local and UTC time strings and the time zone name.
 */
namespace AlroRex.Code.Report.Checks
{
    public class TimeInfoModel
    {
        public string LocalTime { get; set; }

        public string UtcTime { get; set; }

        public string TimeZone { get; set; }
    }
}
